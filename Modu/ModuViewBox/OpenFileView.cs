/*
 * Shows an open-file dialog filtered by FileType and returns the full path and bare file name. It
 * returns null when the dialog is cancelled or no form is visible. ReadFile reads the whole chosen
 * file as UTF-8 text.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ModuViewBox
{
    // 打开文件对话框；无用户操作时返回 null
    public static class OpenFileView
    {
        public enum FileType
        {
            Analy,      // 分析报表 *.aly
            Img,        // 图片
            Picture,    // 图片
            Csv         // 导入表格 *.csv
        }

        public class FileMeta
        {
            public string FileName;      //完整路径
            public string SafeFileName;  //文件名
        }

        public static FileMeta Show(object Owner, FileType Type)
        {
            if (!MessageView.IsUser()) return null;
            using (OpenFileDialog Dialog = new OpenFileDialog())
            {
                // Img and Picture both fall through to the image filter.
                Dialog.Filter = Type == FileType.Analy ? "分析报表|*.aly" : Type == FileType.Csv ? "表格|*.csv" : "图片|*.jpg;*.jpeg;*.png;*.bmp;*.gif";
                // An owner that is not a window becomes null through the as-cast, so the dialog
                // gets no explicit owner.
                if (Dialog.ShowDialog(Owner as IWin32Window) != DialogResult.OK) return null;
                return new FileMeta() { FileName = Dialog.FileName, SafeFileName = Path.GetFileName(Dialog.FileName) };
            }
        }

        public static string ReadFile(FileMeta File)
        {
            return System.IO.File.ReadAllText(File.FileName, Encoding.UTF8);
        }
    }
}
