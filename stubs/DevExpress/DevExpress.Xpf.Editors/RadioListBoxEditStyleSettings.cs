// Stand-in for the grid library's editors: draws ListBoxEdit items as radio buttons (here: plain items).
namespace DevExpress.Xpf.Editors
{
    public class RadioListBoxEditStyleSettings : BaseEditStyleSettings
    {
    }
}
