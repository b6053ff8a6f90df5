/*
 * Show pre-fills the file name and returns the chosen path, or "" on cancel or when no form is
 * visible. WriterFile writes the whole text as UTF-8, replacing any existing file.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ModuViewBox
{
    // 保存文件对话框；取消或无用户操作时返回 ""
    public static class SaveFileView
    {
        public static string Show(object Owner, string FileName)
        {
            if (!MessageView.IsUser()) return "";
            using (SaveFileDialog Dialog = new SaveFileDialog() { FileName = FileName })
            {
                return Dialog.ShowDialog(Owner as IWin32Window) == DialogResult.OK ? Dialog.FileName : "";
            }
        }

        public static void WriterFile(string FileName, string Text)
        {
            File.WriteAllText(FileName, Text, Encoding.UTF8);
        }
    }
}
