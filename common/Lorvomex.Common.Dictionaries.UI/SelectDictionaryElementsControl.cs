/*
 * Shows the elements of the set dictionary in a list. On OK or a double-click it records the
 * selected item and closes the hosting form with DialogResult.OK. Setting Dictionary reloads the
 * list through FElements.GetElements. Setting Element selects the matching list item by id, so
 * Dictionary must be set first for a preselection to show.
 */
using System.Windows.Forms;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;

namespace Lorvomex.Common.Dictionaries.UI
{
    /// <summary>
    /// Lists the elements of a dictionary and lets the user pick one; OK closes the hosting dialog
    /// with the chosen element.
    /// </summary>
    public class SelectDictionaryElementsControl : UserControl
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Title" };
        private IDict dictionary;

        public SelectDictionaryElementsControl()
        {
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (s, e) =>
            {
                // Null when nothing is selected; the form still closes with OK.
                Element = list.SelectedItem as IElement;
                if (ParentForm != null)
                    ParentForm.DialogResult = DialogResult.OK;
            };
            // A double-click runs the same handler as the OK button.
            list.DoubleClick += (s, e) => ok.PerformClick();
            Controls.Add(list);
            Controls.Add(ok);
        }

        public object DataSupplier { get; set; }

        public IDict Dictionary
        {
            get { return dictionary; }
            set
            {
                dictionary = value;
                list.Items.Clear();
                // When the query fails, the list stays empty; attributes are not read for these
                // items.
                if (value != null && FElements.GetElements(new CIdentifier(value.Kind.GuidId), false, out var elements).Success)
                    foreach (var element in elements)
                        list.Items.Add(element);
            }
        }

        public IElement Element
        {
            get { return element; }
            set
            {
                element = value;
                // Matched by Id.Equals because the element passed in need not be one of the loaded
                // instances; a null value clears nothing and selects nothing.
                foreach (IElement item in list.Items)
                    if (value != null && item.Id.Equals(value.Id))
                        list.SelectedItem = item;
            }
        }

        private IElement element;
    }
}
