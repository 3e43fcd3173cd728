/*
 * Registers managed settings pages and context-menu commands with the native application. A
 * settings page is given by its control type and placed under a TreeNode. List commands take a
 * MenuCommand, which either answers for a record id or runs. Card-index commands take a
 * CardIndexMenuCommand instead. Each command is added under a name.
 */
using System;

namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// The register of managed views and commands that the native application shows: settings pages
    /// and the context-menu commands of its lists and card indexes.
    /// </summary>
    public interface IHmfViewRegistry
    {
        /// <summary>
        /// The page is passed as a Type, not as an instance.
        /// </summary>
        void AddSettingsView(Type controlType, TreeNode node);

        /// <summary>
        /// Overload that also names the parent node in the settings tree for the page's node.
        /// </summary>
        void AddSettingsView(Type controlType, TreeNode node, TreeNode parentNode);

        void AddContractorCommand(MenuCommand command, string name);

        void AddProductCommand(MenuCommand command, string name);

        void AddProductInfoCommand(MenuCommand command, string name);

        void AddOrderCommand(MenuCommand command, string name);

        void AddSaleCommand(MenuCommand command, string name);

        /// <summary>
        /// Card-index commands use the CardIndexMenuCommand delegate, not MenuCommand as the list
        /// commands above do.
        /// </summary>
        void AddContractorCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddProductCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddEmployeeCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddTaxOfficeCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddOwnOrderCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddForeignOrderCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddSaleDocumentCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddPurchaseDocumentCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddInventoryDocumentCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddPaymentDocumentCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddCommissionCardIndexCommand(CardIndexMenuCommand command, string name);

        void ClearRegistry();
    }
}
