// Stand-in for the grid library's editors: text editor settings of a grid column.
namespace DevExpress.Xpf.Editors.Settings
{
    public class TextEditSettings : BaseEditSettings
    {
        /// <summary>The edit mask, e.g. a .NET numeric format.</summary>
        public string Mask { get; set; }

        public MaskType MaskType { get; set; }

        /// <summary>True formats the shown value with <see cref="Mask"/> too.</summary>
        public bool MaskUseAsDisplayFormat { get; set; }

        /// <summary>The longest text the editor accepts; 0 = no limit.</summary>
        public int MaxLength { get; set; }

        public EditSettingsHorizontalAlignment HorizontalContentAlignment { get; set; }
    }
}
