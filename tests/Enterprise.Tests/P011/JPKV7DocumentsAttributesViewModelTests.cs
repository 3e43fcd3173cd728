/*
 * Tests the JPK V7 attribute-selection view model over two doubles. Dictionaries names any
 * dictionary Oznaczenia JPK. Elements returns TP with no attribute type, MPP of type ZAKUP and
 * GTU_01 of type SPRZEDAZ. The tests show that the type filter hides elements yet keeps their
 * preselection, with the result joined in shortcut order. With nothing preselected, the selection
 * is empty and a custom title and information are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Sage.PL.Common.Business.ApplicationLayer.Dictionaries.ViewModels;
using Sage.PL.Common.Business.Interfaces.Dictionaries.Enums;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Forte.Dictionaries.Interfaces.Services;
using Xunit;

namespace Enterprise.Tests.P011
{
    public class JPKV7DocumentsAttributesViewModelTests
    {
        [Fact]
        public void SelectionKeepsAttributesHiddenByTheFilterInShortcutOrder()
        {
            // TP and MPP are preselected through the comma-separated string.
            var viewModel = new JPKV7DocumentsAttributesViewModel(new Dictionaries(), new Elements(), "TP,MPP");

            viewModel.ReloadDocumentsAttributes(JPKV7DocumentsAttributeType.SPRZEDAZ);
            // The SPRZEDAZ filter shows GTU_01 and the untyped TP, and hides MPP of type ZAKUP.
            Assert.Equal(new[] { "GTU_01", "TP" }, viewModel.JPKV7DocumentsAttributes.Select(a => a.Shortcut));
            // Selects GTU_01, the first entry of the filtered list.
            viewModel.JPKV7DocumentsAttributes.First().IsSelected = true;
            viewModel.SetSelectedAttributes();

            // Without a custom title, the title is the dictionary name from Dictionaries.
            Assert.Equal("Oznaczenia JPK", viewModel.Title);
            // MPP stays selected although it is hidden, and the shortcuts are sorted, not kept in
            // the preselected order TP,MPP.
            Assert.Equal("GTU_01,MPP,TP", viewModel.SelectedDocumentAttributes);
        }

        [Fact]
        public void NothingSelectedGivesAnEmptyStringAndACustomTitleKeepsTheInformation()
        {
            var viewModel = new JPKV7DocumentsAttributesViewModel(new Dictionaries(), new Elements(), "", "Wybierz", "Opis");

            viewModel.SetSelectedAttributes();

            // No reload has been called, so all three elements are listed.
            Assert.Equal(3, viewModel.JPKV7DocumentsAttributes.Count);
            Assert.Equal("Wybierz", viewModel.Title);
            Assert.Equal("Opis", viewModel.Information);
            Assert.Equal(string.Empty, viewModel.SelectedDocumentAttributes);
        }

        private class Dictionaries : IDictionaryService
        {
            public IResult GetDictionary(CIdentifier id, out Dictionary dictionary)
            {
                dictionary = new Dictionary { Guid = id.GuidId, Name = "Oznaczenia JPK" };
                return CResult.Ok("GetDictionary");
            }
        }

        private class Elements : Sage.PL.Common.Business.Interfaces.Dictionaries.Repositories.IDictionaryElementsRepository
        {
            /// <summary>
            /// Description repeats the shortcut. A null type leaves ExtendedAttributes null, as it
            /// is for TP.
            /// </summary>
            private static DictionaryElement Element(string shortcut, string type) => new DictionaryElement
            {
                Shortcut = shortcut,
                Description = shortcut,
                ExtendedAttributes = type == null ? null : new[] { new ExAttribute { Name = "Typ atrybutu dokumentu JPK V7", Value = type } }
            };

            /// <summary>
            /// The same three elements for any dictionary guid, whatever readExtendedAttributes is.
            /// </summary>
            public IEnumerable<DictionaryElement> GetElements(Guid dictGuid, bool readExtendedAttributes = true) =>
                new[] { Element("TP", null), Element("MPP", "ZAKUP"), Element("GTU_01", "SPRZEDAZ") };

            public IEnumerable<DictionaryElement> GetElements(string dictShortcut, bool readExtendedAttributes) => throw new NotSupportedException();
        }
    }
}
