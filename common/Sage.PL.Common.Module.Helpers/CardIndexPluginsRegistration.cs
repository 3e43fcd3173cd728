/*
 * Extension methods that put the parts of a TDto card index into the Unity container as named
 * instances: side bars under the names Filters, Kinds or Catalogs, and command plugins as
 * ICommandPlugin<TDto> named by caption or by an explicit name. Every command registration goes
 * through Register, which sets the caption and image and then registers the plugin. A later
 * registration under the same type and name replaces the earlier one, which is how a
 * command-and-menu button takes the place of a plain menu button.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Common.Controls.Commands;
using Unity;

namespace Sage.PL.Common.Module.Helpers
{
    /// <summary>
    /// Registers in the container what a card index of TDto rows shows: its side bars and the
    /// commands of its toolbar and context menu (ICommandPlugin&lt;TDto&gt;, named by caption).
    /// </summary>
    public static class CardIndexPluginsRegistration
    {
        public static void RegisterFiltersSideBar<TDto>(this IUnityContainer container)
        {
            // The side bar's own name is also its registration name, so each card index type holds
            // one filters side bar at a time.
            container.RegisterInstance(CardIndexSideBarPlugin<TDto>.Filters,
                new CardIndexSideBarPlugin<TDto>(CardIndexSideBarPlugin<TDto>.Filters));
        }

        public static void RegisterKindsSideBar<TDto, TKind>(this IUnityContainer container, Func<bool> canSave,
            Action newKind, Action<int> editKind, Func<bool> canSet, string code)
        {
            // The callbacks are stored on the side bar for it to call; none is called here.
            container.RegisterInstance(CardIndexSideBarPlugin<TDto>.Kinds,
                new CardIndexSideBarPlugin<TDto>(CardIndexSideBarPlugin<TDto>.Kinds)
                {
                    KindType = typeof(TKind),
                    CanSave = canSave,
                    New = newKind,
                    Edit = editKind,
                    CanSet = canSet,
                    Code = code
                });
        }

        public static void RegisterCatalogsSideBar<TDto>(this IUnityContainer container, Func<bool> canSave,
            Func<bool> canSet, Action<string> showCatalog, string code)
        {
            container.RegisterInstance(CardIndexSideBarPlugin<TDto>.Catalogs,
                new CardIndexSideBarPlugin<TDto>(CardIndexSideBarPlugin<TDto>.Catalogs)
                {
                    CanSave = canSave,
                    CanSet = canSet,
                    ShowCatalog = showCatalog,
                    Code = code
                });
        }

        /// <summary>A command shown in the toolbar and/or the context menu, with its gestures.</summary>
        public static void RegisterCommandPlugin<TDto>(this IUnityContainer container, string header, string imageName,
            ICommand command, Func<bool> isVisibleInToolbar, Func<bool> isVisibleInContextMenu, params InputGesture[] gestures)
        {
            // The visibility functions are passed on to the plugin, not evaluated here.
            Register(container, new GesturedCommandWrapperPlugin<TDto>(command, isVisibleInToolbar, isVisibleInContextMenu, gestures),
                header, imageName);
        }

        /// <summary>A command shown in the toolbar only.</summary>
        public static void RegisterCommandPlugin<TDto>(this IUnityContainer container, string header, string imageName, ICommand command)
        {
            // Always in the toolbar, never in the context menu, and with no gestures.
            container.RegisterCommandPlugin<TDto>(header, imageName, command, () => true, () => false);
        }

        public static void RegisterCommandPluginSeparator<TDto>(this IUnityContainer container, string name, string header,
            string imageName, ICommand command, Func<bool> isVisibleInToolbar, Func<bool> isVisibleInContextMenu)
        {
            // The explicit name lets several plugins share one caption without replacing each
            // other.
            Register(container, new GesturedCommandWrapperPlugin<TDto>(command, isVisibleInToolbar, isVisibleInContextMenu), header,
                imageName, name);
        }

        /// <summary>A toolbar button opening the menu of the card index's operations of one group (e.g. "Towary", "Operacje").</summary>
        public static void RegisterCommandPluginWithMenu<TDto>(this IUnityContainer container, string header, string imageName,
            string cardIndexName, string menuName)
        {
            // No command is given, so the button's command is NoCommand, which can always run and
            // does nothing.
            Register(container, new MenuCommandPlugin<TDto>(null, cardIndexName, menuName), header, imageName);
        }

        /// <summary>
        /// Like RegisterCommandPluginWithMenu (and in its place, under the same caption), but with a
        /// command the button runs when the menu has no operations.
        /// </summary>
        public static void RegisterCommandPluginWithCommandAndMenu<TDto>(this IUnityContainer container, string header,
            string imageName, string cardIndexName, string menuName, ICommand command)
        {
            Register(container, new MenuCommandPlugin<TDto>(command, cardIndexName, menuName), header, imageName);
        }

        /// <summary>A toolbar toggle button: its caption reads offHeader until pressed, then its state onHeader.</summary>
        public static void RegisterCommandPluginWithToggleButton<TDto>(this IUnityContainer container, string offHeader,
            string onHeader, string name, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment,
            ICommand command, Func<bool> isVisibleInToolbar, params InputGesture[] gestures)
        {
            // offHeader becomes the caption, no image is set, and a null name makes the caption
            // the registration name.
            Register(container, new ToggleCommandPlugin<TDto>(command, isVisibleInToolbar, gestures)
            {
                OnHeader = onHeader,
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = verticalAlignment
            }, offHeader, null, name);
        }

        private static void Register<TDto>(IUnityContainer container, CommandWrapperPlugin<TDto> plugin, string header,
            string imageName, string name = null)
        {
            // Caption and image are set before registration, so anything resolving the plugin sees
            // them.
            plugin.HeaderInfo = header;
            plugin.ImageSourceName = imageName;
            // A null name falls back to the caption, so two commands with the same caption and no
            // name leave only the later one registered.
            container.RegisterInstance<ICommandPlugin<TDto>>(name ?? header, plugin);
        }

        /// <summary>A toolbar button opening a menu of card-index operations.</summary>
        public class MenuCommandPlugin<TDto> : CommandWrapperPlugin<TDto>
        {
            public MenuCommandPlugin(ICommand command, string cardIndexName, string menuName)
                : base(command ?? new NoCommand())
            {
                CardIndexName = cardIndexName;
                MenuName = menuName;
            }

            public string CardIndexName { get; }

            public string MenuName { get; }

            /// <summary>
            /// Menu buttons sit only in the toolbar.
            /// </summary>
            public override bool IsVisibleInContextMenu => false;
        }

        /// <summary>A toolbar toggle button.</summary>
        public class ToggleCommandPlugin<TDto> : GesturedCommandWrapperPlugin<TDto>
        {
            /// <summary>
            /// Context-menu visibility is fixed to false, so a toggle shows only in the toolbar.
            /// </summary>
            public ToggleCommandPlugin(ICommand command, Func<bool> isVisibleInToolbar, InputGesture[] gestures)
                : base(command, isVisibleInToolbar, () => false, gestures)
            {
            }

            /// <summary>
            /// Caption while the toggle is on; the caption given to Register is the off caption.
            /// </summary>
            public string OnHeader { get; set; }

            public HorizontalAlignment HorizontalAlignment { get; set; }

            public VerticalAlignment VerticalAlignment { get; set; }
        }

        /// <summary>
        /// Used as the command of a menu button given none: CanExecute is always true, Execute does
        /// nothing, and CanExecuteChanged never fires.
        /// </summary>
        private class NoCommand : ICommand
        {
            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter)
            {
            }
        }
    }
}
