using System.Windows.Forms;

namespace Lorvomex.Common.UI.Controls
{
    /// <summary>
    /// Dialog window of the common libraries that hosts one control.
    /// </summary>
    public class SdcForm : Form
    {
    }
}
