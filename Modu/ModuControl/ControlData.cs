/*
 * Reads and writes the Text property directly, for any WinForms control.
 */
using System.Windows.Forms;

namespace ModuControl
{
    // 读写编辑控件的文本
    public static class ControlData
    {
        public static void SetText(Control Edit, string Text)
        {
            Edit.Text = Text;
        }

        public static string GetText(Control Edit)
        {
            return Edit.Text;
        }
    }
}
