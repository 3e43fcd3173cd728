/*
 * Builds a DevExpress grid column for one additional field and picks the cell editor, mask and
 * range from the field's runtime type. The header always comes from the field label, and sorting
 * is always enabled. A field type that the switch does not match gets only those two settings and
 * the grid's default editor. Dictionary fields get no edit settings at all. Instead they get a
 * server-mode data source over their elements and cell templates looked up in application
 * resources.
 */
using System.Windows;
using DevExpress.Utils;
using DevExpress.Xpf.Core.ServerMode;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;

namespace Sage.PL.Handel.ViewLayer.Services
{
    public class AdditionalFieldGridColumnMapper
    {
        /// <summary>
        /// canDeleteField matters only for dictionary fields, where it chooses between the two
        /// dictionary cell templates.
        /// </summary>
        public GridColumn GetGridColumn(AdditionalField additionalField, bool canDeleteField)
        {
            var retVal = new GridColumn
            {
                Header = additionalField.Label
            };

            switch (additionalField)
            {
                case BoolField _:
                    retVal.EditSettings = new CheckEditSettings();
                    break;
                case TextField _:
                    retVal.EditSettings = new TextEditSettings { MaxLength = 500 };
                    break;
                case DateField _:
                    retVal.EditSettings = new DateEditSettings();
                    break;
                case ShortField _:
                {
                    const int min = short.MinValue;
                    const int max = short.MaxValue;

                    // The mask has one '#' for each character of the minimum's text, less two: one
                    // for the minus sign and one for the trailing mandatory '0'. short.MinValue
                    // prints as "-32768", six characters, which gives "####0", five digit
                    // positions. MinValue and MaxValue then keep input within the short range.
                    retVal.EditSettings = new SpinEditSettings
                    {
                        MaskType = MaskType.Numeric,
                        Mask = $"{new string('#', min.ToString().Length - 2)}0",
                        MinValue = min,
                        MaxValue = max,
                        MaskUseAsDisplayFormat = true
                    };

                    break;
                }
                case IntField _:
                {
                    const int min = int.MinValue;
                    const int max = int.MaxValue;

                    // The same mask rule as for short applies: "-2147483648" has eleven
                    // characters, so nine '#' plus '0' give ten digit positions.
                    retVal.EditSettings = new SpinEditSettings
                    {
                        MaskType = MaskType.Numeric,
                        Mask = $"{new string('#', min.ToString().Length - 2)}0",
                        MinValue = min,
                        MaxValue = max,
                        MaskUseAsDisplayFormat = true
                    };

                    break;
                }
                case LongField _:
                {
                    const long min = long.MinValue;
                    const long max = long.MaxValue;

                    // "-9223372036854775808" has twenty characters, which gives eighteen '#' and a
                    // '0', nineteen digit positions.
                    retVal.EditSettings = new SpinEditSettings
                    {
                        MaskType = MaskType.Numeric,
                        Mask = $"{new string('#', min.ToString().Length - 2)}0",
                        MinValue = min,
                        MaxValue = max,
                        MaskUseAsDisplayFormat = true
                    };

                    break;
                }
                case AmountField _:
                    // Amounts use a text editor with a numeric mask rather than a spin editor: up
                    // to twelve integer digits and exactly two decimals, right-aligned, with no
                    // range set.
                    retVal.EditSettings = new TextEditSettings
                    {
                        MaskType = MaskType.Numeric,
                        Mask = "###########0.00",
                        MaskUseAsDisplayFormat = true,
                        HorizontalContentAlignment = EditSettingsHorizontalAlignment.Far
                    };
                    break;
                case DoubleField _:
                    // Doubles allow up to six integer digits and between two and nine decimal
                    // digits.
                    retVal.EditSettings = new TextEditSettings
                    {
                        MaskType = MaskType.Numeric,
                        Mask = "#####0.00#######",
                        MaskUseAsDisplayFormat = true,
                        HorizontalContentAlignment = EditSettingsHorizontalAlignment.Far
                    };
                    break;
                case DictionaryField dictionaryField:
                    // The data source over the dictionary elements is stored on the column's Tag,
                    // and nothing in this method binds it to an editor.
                    var source = new EntityServerModeDataSource() { QueryableSource = dictionaryField.Elements };
                    retVal.Tag = source;

                    // FindResource throws if the key is missing, while the as cast leaves the
                    // template null if the resource is not a DataTemplate.
                    retVal.GroupValueTemplate =
                        Application.Current.FindResource("DictionaryGroupValueTemplate") as DataTemplate;

                    if (canDeleteField)
                    {
                        retVal.CellTemplate =
                            Application.Current.FindResource("DictionaryCellTemplate") as DataTemplate;
                    }
                    else
                    {
                        retVal.CellTemplate =
                            Application.Current.FindResource("DictionaryNoDeleteCellTemplate") as DataTemplate;
                    }
                    break;
            }

            retVal.AllowSorting = DefaultBoolean.True;

            return retVal;
        }
    }
}
