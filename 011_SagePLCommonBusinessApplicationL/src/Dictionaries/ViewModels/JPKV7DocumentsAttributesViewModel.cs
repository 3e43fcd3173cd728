/*
 * Loads the elements of one dictionary into a checkable list of document attributes, ticks those
 * whose shortcuts appear in a comma-separated selection string, and writes the ticked shortcuts
 * back into that string. The constructor looks the dictionary up and sets the title. It then
 * builds the full list once with GetJpkV7DocumentAttributes and shows it through
 * ReloadDocumentsAttributes, which can narrow the visible list to one attribute type plus the
 * common type. SetSelectedAttributes must be called to turn the ticks back into
 * SelectedDocumentAttributes. The full list and the visible list share the same item objects, so a
 * tick made in either is seen by both.
 */
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Common.Business.Interfaces.Dictionaries.Enums;
using Sage.PL.Common.Business.Interfaces.Dictionaries.Repositories;
using Sage.PL.Forte.Dictionaries.Interfaces.Services;
using Lorvomex.Common.Defs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sage.PL.Common.Business.ApplicationLayer.Dictionaries.ViewModels
{

    public class JPKV7DocumentsAttributesViewModel : ViewModelBase
    {
        private readonly IDictionaryService dictionaryService;

        private readonly IDictionaryElementsRepository dictionaryElementsRepository;

        public ObservableCollection<JPKV7DocumentsAttribute> JPKV7DocumentsAttributes { get; set; }

        /// <summary>
        /// Full, unfiltered list built once in the constructor; JPKV7DocumentsAttributes is either
        /// this same instance or a filtered copy holding the same items.
        /// </summary>
        private ObservableCollection<JPKV7DocumentsAttribute> jpkV7DocumentsAttributes { get; set; }

        private string title { get; set; }

        public string Title
        {
            get { return title; }
            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        private string information { get; set; }

        public string Information
        {
            get { return information; }
            set
            {
                if (information != value)
                {
                    information = value;
                    OnPropertyChanged("Information");
                }
            }
        }

        /// <summary>
        /// Comma-separated shortcuts with no spaces, e.g. "A,C"; read at construction to pre-tick
        /// items and rebuilt by SetSelectedAttributes.
        /// </summary>
        public string SelectedDocumentAttributes { get; private set; }

        public bool GroupSelection { get; set; }

        public JPKV7DocumentsAttributeType? DocumentsAttributeType { get; private set; }

        /// <summary>
        /// Identifier of the dictionary, used both for the lookup that gates loading and for
        /// fetching its elements.
        /// </summary>
        private readonly Guid dictJpkV7DocumentAttributes = new Guid("75552639-4E43-4002-AD56-43C4FD584445");

        /// <param name="jpkV7DocumentsAttributeType">Na jakiej podstawie wybieramy atrybuty JPKV7</param>
        public JPKV7DocumentsAttributesViewModel(IDictionaryService dictService
            , IDictionaryElementsRepository dictionaryElementsRepository
            , string selectedDictElements
            , string title = ""
            , string information = ""
            , bool groupSelection = false
            , JPKV7DocumentsAttributeType? jpkV7DocumentsAttributeType = default
            )
        {
            this.dictionaryElementsRepository = dictionaryElementsRepository;
            this.dictionaryService = dictService;
            SelectedDocumentAttributes = selectedDictElements;
            GroupSelection = groupSelection;
            // When the dictionary can't be read, the constructor stops here: no title is set and
            // neither list is built.
            if (!dictionaryService.GetDictionary(new CIdentifier(dictJpkV7DocumentAttributes), out var currentDict).Success
                || currentDict == null)
                return;

            // An empty title falls back to the dictionary's text; Information is only taken when a
            // title is given.
            if (title == string.Empty)
                Title = currentDict.ToString();
            else
            {
                Title = title;
                Information = information;
            }
            // Must follow the assignment of SelectedDocumentAttributes above, because each
            // element's IsSelected is read from it, and must precede the reload, which filters
            // this list.
            jpkV7DocumentsAttributes = GetJpkV7DocumentAttributes();
            ReloadDocumentsAttributes(jpkV7DocumentsAttributeType);
        }

        /// <summary>
        /// Załaduj elementy z listy atrybutów JPK
        /// </summary>
        public void ReloadDocumentsAttributes(JPKV7DocumentsAttributeType? jpkV7DocumentsAttributeType = default)
        {
            DocumentsAttributeType = jpkV7DocumentsAttributeType;
            // With a type given, the visible list is a new collection of items of that type plus
            // WSPOLNY items; without one, it is the full list itself, not a copy.
            JPKV7DocumentsAttributes = DocumentsAttributeType.HasValue
                ? new ObservableCollection<JPKV7DocumentsAttribute>(jpkV7DocumentsAttributes.Where(a => a.Type.Equals(DocumentsAttributeType.Value) || a.Type.Equals(JPKV7DocumentsAttributeType.WSPOLNY)))
                : jpkV7DocumentsAttributes;
            OnPropertyChanged(nameof(JPKV7DocumentsAttributes));
        }

        public void SetSelectedAttributes()
        {
            SelectedDocumentAttributes = string.Empty;
            // Walks the full list, so ticked items hidden by the current filter are still written
            // out.
            foreach (var item in jpkV7DocumentsAttributes)
            {
                if (item.IsSelected)
                    SelectedDocumentAttributes = SelectedDocumentAttributes + item.Shortcut + ",";
            }
            // Drops the trailing comma: ticked A and C give "A,C," and then "A,C"; with nothing
            // ticked the string stays empty.
            if (!string.IsNullOrEmpty(SelectedDocumentAttributes))
                SelectedDocumentAttributes = SelectedDocumentAttributes.Remove(SelectedDocumentAttributes.Length - 1);
        }
        /// <summary>
        /// Exact, case-sensitive match against each comma-separated piece: "A,B" matches "B" but
        /// not "b".
        /// </summary>
        private bool IsShortcutInSelectedAttribute(string shortcut) => SelectedDocumentAttributes.Split(',').ToList().Exists(element => element == shortcut);

        private ObservableCollection<JPKV7DocumentsAttribute> GetJpkV7DocumentAttributes()
        {
            var dictElements = dictionaryElementsRepository.GetElements(dictJpkV7DocumentAttributes);
            ObservableCollection<JPKV7DocumentsAttribute> _jpkV7DocumentsAttributes = new ObservableCollection<JPKV7DocumentsAttribute>();
            // Elements are ordered by shortcut, so the list order doesn't depend on the order the
            // repository returns them in.
            foreach (var dictElem in dictElements.OrderBy(d => d.Shortcut))
            {
                // Type comes from the extended attribute with exactly this name, parsed as an enum
                // value; a missing attribute or an unparseable value makes the item WSPOLNY, so it
                // shows under every filter.
                _jpkV7DocumentsAttributes.Add(
                    new JPKV7DocumentsAttribute() { Shortcut = dictElem.Shortcut, Description = dictElem.Description, IsSelected = IsShortcutInSelectedAttribute(dictElem.Shortcut), Type = Enum.TryParse<JPKV7DocumentsAttributeType>(dictElem.ExtendedAttributes?.FirstOrDefault(att => att.Name.Equals("Typ atrybutu dokumentu JPK V7"))?.Value.ToString(), out var type) ? type : JPKV7DocumentsAttributeType.WSPOLNY }
                    );

            }
            return _jpkV7DocumentsAttributes;
        }

        public bool IsCheckedSale { get; set; } = true;
    }

    public class JPKV7DocumentsAttribute
    {
        public string Shortcut { get; set; }
        public string Description { get; set; }
        public bool IsSelected { get; set; }

        public JPKV7DocumentsAttributeType Type { get; set; }
    }
}
