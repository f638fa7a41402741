// Stand-in for DevExpress.Xpf.Editors (DevExpress WPF, not served here): ComboBoxEdit as a plain
// WPF ComboBox.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEdit : ComboBox
    {
    }
}
