using System;

namespace Sage.PL.Common.Module.Helpers
{
    /// <summary>
    /// A side bar of the card index of TDto rows (filters, kinds or catalogs), with what it may do.
    /// </summary>
    public class CardIndexSideBarPlugin<TDto>
    {
        public const string Filters = "Filters";
        public const string Kinds = "Kinds";
        public const string Catalogs = "Catalogs";

        public CardIndexSideBarPlugin(string name)
        {
            Name = name;
        }

        /// <summary>Filters, Kinds or Catalogs.</summary>
        public string Name { get; }

        /// <summary>Code of the records in the native tables (e.g. "TW" for products, "XT" for catalogs).</summary>
        public string Code { get; set; }

        /// <summary>Type of the kinds shown by a kinds side bar.</summary>
        public Type KindType { get; set; }

        /// <summary>Whether the user may add or edit the kinds or catalogs.</summary>
        public Func<bool> CanSave { get; set; }

        /// <summary>Whether the user may assign a kind or catalog to rows.</summary>
        public Func<bool> CanSet { get; set; }

        /// <summary>Opens the form of a new kind.</summary>
        public Action New { get; set; }

        /// <summary>Opens the form of the kind with the given id.</summary>
        public Action<int> Edit { get; set; }

        /// <summary>Shows the rows of the catalog with the given filter.</summary>
        public Action<string> ShowCatalog { get; set; }
    }
}
