// Stand-in for the grid library's printing: a control that a print link can print.
namespace DevExpress.Xpf.Printing.Native
{
    public interface IPrintableControl
    {
    }
}
