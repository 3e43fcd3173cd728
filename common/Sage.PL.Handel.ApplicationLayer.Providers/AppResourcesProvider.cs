using System.Collections.Generic;

namespace Sage.PL.Handel.ApplicationLayer.Providers
{
    /// <summary>
    /// The application's texts by key. <see cref="Language"/> returns the text of a key, or the key
    /// itself when the key is unknown.
    /// </summary>
    public static class AppResourcesProvider
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "Validation_LatestDate", "Data wystawienia ({0}) jest wcześniejsza niż data ostatniego dokumentu sprzedaży lub rozchodu wewnętrznego." },
            { "Validation_PositionQuantityZero", "Ilość w pozycji musi być większa od zera." },
            { "Validation_MissingInventory", "Nie wybrano magazynu." }
        };

        public static TextIndexer Language { get; } = new TextIndexer();

        /// <summary>Indexer over the application's texts.</summary>
        public sealed class TextIndexer
        {
            public string this[string key]
            {
                get
                {
                    string text;
                    return key != null && texts.TryGetValue(key, out text) ? text : key;
                }
            }
        }
    }
}
