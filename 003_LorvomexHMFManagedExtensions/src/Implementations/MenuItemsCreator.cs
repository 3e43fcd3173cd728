/*
 * Builds WPF menu items and keeps each one it creates, paired with its visibility condition, in a
 * list. Visibility is computed when an item is created and again for all items on each company
 * state change. The card-index switch is read only at those moments and is not watched. Native
 * command items are ordinary items whose Click sends a command id to the native application.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Lorvomex.HMF.ManagedExtensions.Interfaces;
using Lorvomex.HMF.ManagedExtensions.Interfaces.MenuItems;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Navigation.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    /// <summary>
    /// Creates the items of the main menu: plain items, and items that send a command to the native
    /// application. Each item is shown or hidden by its visibility condition as a company is opened
    /// or closed; the new or the old card-index items by the card-index switch the bridge reads. The
    /// program holds nothing for the administrator, migration, BI, Smart BI and KSeF conditions, so
    /// those items show while a company is open.
    /// </summary>
    public class MenuItemsCreator : IMenuItemsCreator
    {
        private readonly INativeCommandSender nativeCommandSender;
        private readonly ICardIndexFeaturesSwitch cardIndexFeaturesSwitch;
        /// <summary>
        /// Holds every created item for the lifetime of this creator, so all of them are updated on
        /// each state change.
        /// </summary>
        private readonly List<KeyValuePair<MenuItem, MenuItemVisibilityCondition>> items = new List<KeyValuePair<MenuItem, MenuItemVisibilityCondition>>();
        /// <summary>
        /// False until the first company state report. Items created before that report are visible
        /// only for Always and WhenCompanyClosed.
        /// </summary>
        private bool hasCompany;

        public MenuItemsCreator(INativeCommandSender nativeCommandSender, ICompanyStateProvider companyStateProvider, ICardIndexFeaturesSwitch cardIndexFeaturesSwitch)
        {
            this.nativeCommandSender = nativeCommandSender;
            this.cardIndexFeaturesSwitch = cardIndexFeaturesSwitch;
            // The new flag is stored before the loop, so each UpdateVisibility call sees it;
            // Visibility is set on the thread that raises the event.
            companyStateProvider.CompanyStateChanged += (company, sqlServerType) =>
            {
                hasCompany = company;
                foreach (var item in items)
                    UpdateVisibility(item.Key, item.Value);
            };
        }

        public MenuItem CreateMenuItem(string header, MenuItemVisibilityCondition visibilityCondition)
        {
            // A header of exactly "-" makes the item disabled. The item is still listed and shown
            // or hidden by its condition like any other.
            var menuItem = new MenuItem { Header = header, IsEnabled = header != "-" };
            items.Add(new KeyValuePair<MenuItem, MenuItemVisibilityCondition>(menuItem, visibilityCondition));
            // Applies the condition at once, so the item matches the current company state before
            // the next change event.
            UpdateVisibility(menuItem, visibilityCondition);
            return menuItem;
        }

        public MenuItem CreateNativeCommandMenuItem(string header, int commandId, MenuItemVisibilityCondition visibilityCondition)
        {
            // The shorter overloads pass null for the tooltip and the shortcut text.
            return CreateNativeCommandMenuItem(header, null, null, commandId, visibilityCondition);
        }

        public MenuItem CreateNativeCommandMenuItem(string header, string toolTip, int commandId, MenuItemVisibilityCondition visibilityCondition)
        {
            return CreateNativeCommandMenuItem(header, toolTip, null, commandId, visibilityCondition);
        }

        public MenuItem CreateNativeCommandMenuItem(string header, string toolTip, string inputGesture, int commandId, MenuItemVisibilityCondition visibilityCondition)
        {
            var menuItem = CreateMenuItem(header, visibilityCondition);
            menuItem.ToolTip = toolTip;
            menuItem.InputGestureText = inputGesture;
            // commandId is captured by the handler, so every click sends the same id.
            menuItem.Click += (sender, e) => nativeCommandSender.SendCommand(commandId);
            return menuItem;
        }

        /// <summary>The same item; its tooltip also names the shortcut.</summary>
        public MenuItem CreateNativeCommandMenuItemExtended(string header, string toolTip, string inputGesture, int commandId, MenuItemVisibilityCondition visibilityCondition)
        {
            var menuItem = CreateNativeCommandMenuItem(header, toolTip, inputGesture, commandId, visibilityCondition);
            // For example, tooltip "Save" with gesture "Ctrl+S" gives "Save (Ctrl+S)", and an
            // empty tooltip gives just "Ctrl+S". An empty gesture keeps the tooltip set by the
            // overload.
            if (!string.IsNullOrEmpty(inputGesture))
                menuItem.ToolTip = string.IsNullOrEmpty(toolTip) ? inputGesture : toolTip + " (" + inputGesture + ")";
            return menuItem;
        }

        private void UpdateVisibility(MenuItem menuItem, MenuItemVisibilityCondition condition)
        {
            bool visible;
            switch (condition)
            {
                case MenuItemVisibilityCondition.Always:
                    visible = true;
                    break;
                case MenuItemVisibilityCondition.NewCardIndex:
                    // Both card-index cases need an open company; the switch only chooses which of
                    // the pair shows.
                    visible = hasCompany && cardIndexFeaturesSwitch.NewFormsCardIndexAvailable;
                    break;
                case MenuItemVisibilityCondition.OldCardIndex:
                    visible = hasCompany && !cardIndexFeaturesSwitch.NewFormsCardIndexAvailable;
                    break;
                case MenuItemVisibilityCondition.WhenCompanyClosed:
                    visible = !hasCompany;
                    break;
                // Every condition not named above means the item is shown only while a company is
                // open.
                default:
                    visible = hasCompany;
                    break;
            }
            menuItem.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
