using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Sage.PL.App.Interfaces.Commands;

namespace Sage.PL.Common.Controls.Commands
{
    /// <summary>
    /// A grid command plug-in that also runs on key or mouse gestures, and whose toolbar and context
    /// menu visibility is asked of delegates.
    /// </summary>
    public class GesturedCommandWrapperPlugin<T> : CommandWrapperPlugin<T>
    {
        private readonly Func<bool> isVisibleInToolbar;
        private readonly Func<bool> isVisibleInContextMenu;
        private readonly InputGesture[] gestures;

        public GesturedCommandWrapperPlugin(ICommand command, Func<bool> isVisibleInToolbar, Func<bool> isVisibleInContextMenu, params InputGesture[] gestures)
            : base(command)
        {
            this.isVisibleInToolbar = isVisibleInToolbar;
            this.isVisibleInContextMenu = isVisibleInContextMenu;
            this.gestures = gestures ?? new InputGesture[0];
        }

        public GesturedCommandWrapperPlugin(ICommand command, Func<bool> isVisibleInToolbar, Func<bool> isVisibleInContextMenu, MouseGesture gesture)
            : this(command, isVisibleInToolbar, isVisibleInContextMenu, new InputGesture[] { gesture })
        {
        }

        /// <summary>The row property whose value is passed to the command.</summary>
        public string CommandParameterProperyName { get; set; }

        public override bool IsVisibleInToolbar => isVisibleInToolbar();

        public override bool IsVisibleInContextMenu => isVisibleInContextMenu();

        public override IEnumerable InputBindings => gestures.Select(g => new InputBinding(WrappedCommand, g)).ToList();
    }
}
