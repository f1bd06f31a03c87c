using System.Windows.Forms;

namespace TorvoLor
{
    // 页面里的分组框，只用到 GroupBox 的 Text、Enabled、Visible
    public class GroupBox_Customize : GroupBox
    {
    }
}
