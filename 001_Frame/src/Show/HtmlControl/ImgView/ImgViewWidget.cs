/*
 * Lets the user pick a local image, uploads it while showing percentage progress in a wait view,
 * then hands the resulting path and the image to the display interface. The interface keeps the
 * path: clearing empties it, and reloading downloads the image again from it. Uploads use a fresh
 * resource helper built from the same connection; downloads reuse the one created in the
 * constructor.
 */
using ModuHandleBase;
using ModuViewBox;
using ModuClientView;
using ModuData;
using System.Drawing;
using ModuBase;
using TorteRia;
namespace DalsaRio
{
    public class ImgViewWidget
    {
        public delegate void DelegateImgUp(Image Img);

        BaseHtmlView m_BaseView;
        ResourOprea m_ResourOprea;

        //上传成功图层
        IViewImgWidget m_Inter;

        public ImgViewWidget(BaseHtmlView BaseView, IViewImgWidget Inter)
        {
            m_BaseView = BaseView;
            m_ResourOprea = new ResourOprea(BaseView.m_Connect);
            m_Inter = Inter;
        }
        void OnFileProgress(string FileName, long offset, long length)
        {
            // Avoids division by zero when the length is zero.
            if (length == 0) length = 1;
            // Multiplying before dividing keeps integer division from truncating to zero, e.g.
            // offset 50 of length 200 gives 5000 / 200 = 25.
            int pos = (int)(offset * 100 / length);
            WaitView.SetDescription("正在上传 " + FileName + "    " + BaseExtend.ToStr(pos) + "%");
        }
        //打开文件对话框
        public void UploadImg()
        {
            OpenFileView.FileMeta File = OpenFileView.Show(m_BaseView, OpenFileView.FileType.Img);
            if (File == null) return;

            ResourMeta Resour = new ResourMeta(File.SafeFileName, File.FileName);
            ResourOprea Resr = new ResourOprea(m_BaseView.m_Connect);

            WaitView.Show(m_BaseView);
            // On a failed upload, the current path and image are left unchanged.
            if (!Resr.UploadFile("ImgWidget", Resour, OnFileProgress))
            {
                WaitView.Hide();
                return;
            }

            WaitView.Hide();
            // The path is read from the resource meta after the upload; the image is loaded from
            // the local file, not downloaded.
            m_Inter.SetPath(Resour.FilePath);
            m_Inter.SetImg(Image.FromFile(File.FileName));
        }
        //移除路径
        public void DelImg()
        {
            // An empty path makes UpImg return without downloading.
            m_Inter.SetPath("");
            m_Inter.SetImg(null);
        }
        //显示路径
        public void UpImg()
        {
            string Path = m_Inter.GetPath();
            if (sys.IsNullOrEmpty(Path)) return;

            m_Inter.SetImg(m_ResourOprea.DownloadImg(Path));
        }
    }
}
