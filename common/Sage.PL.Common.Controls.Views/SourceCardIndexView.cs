/*
 * Builds the whole view in the constructor from the plugins the container resolves for TDto, then
 * keeps one shared command parameter in step with the grid's current and selected rows. Rows are
 * read from the source on the first Loaded, again whenever the source raises QueryChanged, and on
 * the grid's Refresh command. Menu buttons build their drop-down again at every click from the
 * operations register, so the items carry the selection of that moment.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Module.Helpers;
using Unity;

namespace Sage.PL.Common.Controls.Views
{
    /// <summary>
    /// A card index view: the rows of its queryable source in a card-index control named
    /// "CardIndexControl" (the control's filter goes to the source), under a toolbar and with a
    /// context menu made of the commands registered for TDto (ICommandPlugin&lt;TDto&gt;). A
    /// toolbar button registered with a menu opens the card index's operations of that menu
    /// (e.g. "Nowy~/!...") in their order, or runs its command when the menu has none. The grid's
    /// Refresh command reads the rows again.
    /// </summary>
    public abstract class SourceCardIndexView<TDto> : UserControl
    {
        private readonly ICardIndexQueryableSource<TDto> source;
        private readonly ICardIndexMenuOperationsRegister menuOperationsRegister;
        /// <summary>
        /// This single instance is the parameter of every toolbar button, context menu item and
        /// input binding. UpdateParameter changes it in place, so commands see the current
        /// selection without being bound again.
        /// </summary>
        private readonly CardIndexOperationCommandParam parameter = new CardIndexOperationCommandParam();

        protected SourceCardIndexView(ICardIndexQueryableSource<TDto> source, IUnityContainer container)
        {
            this.source = source;
            // The register is optional. Without it, menu buttons find no operations and run their
            // own command instead.
            menuOperationsRegister = container.IsRegistered<ICardIndexMenuOperationsRegister>() ? container.Resolve<ICardIndexMenuOperationsRegister>() : null;
            CardIndexControl = new CardIndexControl();
            // A name scope of its own lets the card index control be found by the name
            // "CardIndexControl" inside this view.
            NameScope.SetNameScope(this, new NameScope());
            RegisterName("CardIndexControl", CardIndexControl);
            parameter.Parent = CardIndexControl.Grid;
            parameter.AddInterface(CardIndexControl);

            // Only CommandWrapperPlugin instances are used; other plugins resolved for TDto are
            // left out.
            var plugins = container.ResolveAll<ICommandPlugin<TDto>>().OfType<CommandWrapperPlugin<TDto>>().ToList();
            var toolbar = new ToolBar();
            var contextMenu = new ContextMenu();
            foreach (var plugin in plugins)
            {
                // Menu plugins always get a toolbar button, whatever IsVisibleInToolbar says;
                // other plugins get one only when it is true.
                if (plugin is CardIndexPluginsRegistration.MenuCommandPlugin<TDto> menu)
                    toolbar.Items.Add(MenuButton(menu));
                else if (plugin.IsVisibleInToolbar)
                    toolbar.Items.Add(new CommandButton { Content = plugin.HeaderInfo, Command = plugin.WrappedCommand, CommandParameter = parameter });
                if (plugin.IsVisibleInContextMenu)
                    contextMenu.Items.Add(plugin.HeaderInfo == "-" ? (object)new Separator()
                        : new MenuItem { Header = plugin.HeaderInfo, Command = plugin.WrappedCommand, CommandParameter = parameter });
                // Each binding's parameter is replaced by the shared parameter. The binding is
                // added to the view, so its shortcut works wherever the focus is inside it.
                foreach (var binding in plugin.InputBindings.OfType<InputBinding>())
                {
                    binding.CommandParameter = parameter;
                    InputBindings.Add(binding);
                }
            }
            CardIndexControl.ContextMenu = contextMenu;

            var panel = new DockPanel();
            DockPanel.SetDock(toolbar, Dock.Top);
            panel.Children.Add(toolbar);
            panel.Children.Add(CardIndexControl);
            Content = panel;

            // Filtering is done by the source: the grid's filter string is handed to it whenever
            // SetActiveFilter runs.
            CardIndexControl.ActiveFilterChanged += (s, e) => source.FilterString = CardIndexControl.Grid.FilterString;
            // Runs on every grid property change, including changes of the current row and the
            // selection.
            CardIndexControl.Grid.PropertyChanged += (s, e) => UpdateParameter();
            source.QueryChanged += (s, e) => CardIndexControl.Grid.ItemsSource = source.Query;
            // Refresh is always enabled and assigns the source's query to the grid again.
            CommandBindings.Add(new CommandBinding(CardIndexGridControlCommands.Refresh,
                (s, e) => CardIndexControl.Grid.ItemsSource = source.Query, (s, e) => e.CanExecute = true));
            Loaded += OnLoaded;
        }

        public CardIndexControl CardIndexControl { get; }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing keeps a later Loaded, such as one after the view re-enters the visual
            // tree, from reading the rows again.
            Loaded -= OnLoaded;
            CardIndexControl.Grid.ItemsSource = source.Query;
        }

        /// <summary>The current row and the selected rows (by id) go with every command.</summary>
        private void UpdateParameter()
        {
            var current = CardIndexControl.Grid.CurrentItem;
            parameter.CurrentItem = current;
            parameter.CurrentItemId = Id(current);
            // Rows with an int Id give the sources, e.g. selected ids 3 and 7 give [3,7]. With
            // nothing selected and a current row of id 5 the result is [5]. With neither, the list
            // is empty because the null default is filtered out.
            parameter.SetSources(CardIndexControl.Grid.SelectedItems.Cast<object>().Select(Id).Where(id => id.HasValue)
                .Select(id => (object)id.Value).DefaultIfEmpty(parameter.CurrentItemId).Where(id => id != null).ToList());
            // Makes WPF ask every command's CanExecute again, so buttons enable or disable with
            // the new selection.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Reads a public Id property by reflection. Gives null for a null row, a row without Id,
        /// or an Id that is not an int.
        /// </summary>
        private static int? Id(object row) => row?.GetType().GetProperty("Id")?.GetValue(row) as int?;

        private Button MenuButton(CardIndexPluginsRegistration.MenuCommandPlugin<TDto> menu)
        {
            var button = new CommandButton { Content = menu.HeaderInfo, ContextMenu = new ContextMenu() };
            // The items are rebuilt at every click, because MenuItems copies the current ids into
            // each operation's parameter only when it is enumerated.
            button.Click += (s, e) =>
            {
                button.ContextMenu.Items.Clear();
                foreach (var item in MenuItems(menu.CardIndexName, menu.MenuName))
                    button.ContextMenu.Items.Add(item);
                button.ContextMenu.PlacementTarget = button;
                // An empty menu means the button runs its own command, if it can execute with the
                // shared parameter.
                if (button.ContextMenu.Items.Count > 0)
                    button.ContextMenu.IsOpen = true;
                else if (menu.WrappedCommand.CanExecute(parameter))
                    menu.WrappedCommand.Execute(parameter);
            };
            return button;
        }

        /// <summary>The card index's operations whose path starts with the menu's name, in their order.</summary>
        private IEnumerable<object> MenuItems(string cardIndexName, string menuName)
        {
            if (menuOperationsRegister == null)
                yield break;
            // With menu "Eksport", the operation "Eksport~/!E_ksport do excela" matches and gets
            // the header "E_ksport do excela".
            string prefix = menuName + "~/!";
            // OrderBy is stable, so operations with equal Order keep the register's order.
            foreach (var operation in menuOperationsRegister.GetMenuOperations(cardIndexName)
                .Where(o => o.Name.StartsWith(prefix)).OrderBy(o => o.Order))
            {
                string header = operation.Name.Substring(prefix.Length);
                // A separator takes no command, so its parameter is left as it is.
                if (header == "-")
                {
                    yield return new Separator();
                    continue;
                }
                // The operation's own parameter, not the shared one, is updated with the current
                // id, the sources and the grid. The CurrentItem it was given from its tag is kept.
                operation.CommandParameter.CurrentItemId = parameter.CurrentItemId;
                operation.CommandParameter.SetSources(parameter.Sources);
                operation.CommandParameter.Parent = CardIndexControl.Grid;
                // The control is added only once, even though the same operation objects may be
                // reused at later clicks.
                if (operation.CommandParameter.GetInterface<CardIndexControl>() == null)
                    operation.CommandParameter.AddInterface(CardIndexControl);
                yield return new MenuItem { Header = header, Command = operation.Command, CommandParameter = operation.CommandParameter };
            }
        }
    }
}
