namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// A data operation shown in the UI: caption, icon, the toolbar or menu path it sits in, its
    /// shortcut and tooltip.
    /// </summary>
    public class UIDataOperationExt : DataOperation
    {
        public UIDataOperationExt(string dataXPath, string operationName, string caption, string icon, string parentXPath, string tags, string shortcut = "", string toolTip = "")
            : this(dataXPath, operationName, caption, icon, parentXPath, new[] { tags }, shortcut, toolTip)
        {
        }

        public UIDataOperationExt(string dataXPath, string operationName, string caption, string icon, string parentXPath, string[] tags, string shortcut = "", string toolTip = "")
            : base(dataXPath, operationName, tags)
        {
            Caption = caption;
            Icon = icon;
            ParentXPath = parentXPath;
            Shortcut = shortcut;
            ToolTip = toolTip;
        }

        public string Caption { get; set; }

        public string Icon { get; set; }

        public string ParentXPath { get; set; }

        public string Shortcut { get; set; }

        public string ToolTip { get; set; }
    }
}
