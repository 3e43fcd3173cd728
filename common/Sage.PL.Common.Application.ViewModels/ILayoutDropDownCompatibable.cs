namespace Sage.PL.Common.Application.ViewModels
{
    /// <summary>A form whose grid layouts are kept under a layout type name.</summary>
    public interface ILayoutDropDownCompatibable
    {
        LayoutManagerViewModel LayoutManagerViewModel { get; }

        string LayoutTypeName { get; }
    }
}
