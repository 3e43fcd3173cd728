using System.Collections.Generic;
using System.Windows.Input;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// One entry of a card index's menus. The name is a path: "Menu~/!Item" puts Item in Menu;
    /// an item named "-" is a separator.
    /// </summary>
    public class CardIndexMenuOperation
    {
        public CardIndexMenuOperation(string name, KeyGesture gesture, ICommand command, int order)
            : this(name, gesture, command, order, null, order)
        {
        }

        /// <param name="name">Path of the entry, e.g. "Eksport~/!E_ksport do excela".</param>
        /// <param name="gesture">Shortcut, or null.</param>
        /// <param name="command">Command run by the entry; null for a separator.</param>
        /// <param name="group">Group of the entry within its menu.</param>
        /// <param name="tag">Data handed on with the entry: the toolbar path of the same operation, or the object it is for.</param>
        /// <param name="order">Position of the entry within its menu.</param>
        public CardIndexMenuOperation(string name, KeyGesture gesture, ICommand command, int group, object tag, int order)
        {
            Name = name;
            Gesture = gesture;
            Command = command;
            Group = group;
            Tag = tag;
            Order = order;
            CommandParameter = new CardIndexOperationCommandParam { CurrentItem = tag };
        }

        public string Name { get; }

        public KeyGesture Gesture { get; }

        public ICommand Command { get; set; }

        public int Group { get; }

        public object Tag { get; }

        public int Order { get; }

        /// <summary>Parameter the command is executed with.</summary>
        public CardIndexOperationCommandParam CommandParameter { get; set; }

        /// <summary>An entry filled field by field (the document forms' context menus).</summary>
        public CardIndexMenuOperation()
        {
        }

        public string HeaderInfo { get; set; }

        public int SecondLevel { get; set; }

        public List<CardIndexMenuOperation> CardIndexMenuOperations { get; set; }

        public string InputGestureText { get; set; }

        public KeyGesture HotKey { get; set; }
    }
}
