/*
 * Loads list images one after another on the calling thread. For each item the loader names a
 * server path, and ResourOprea downloads the image. The loader then receives a copy stretched to
 * the set size, 80×80 unless SetImgSize changed it, so a 200×100 image becomes 80×80. Items with
 * no path or no image are skipped.
 */
using System.Collections;
using System.Drawing;
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 列表图片：按各项的图片路径从资源服务器取图，缩成 SetImgSize 的大小交回
    public class GalleryOpera
    {
        private ResourOprea m_Resour;
        private Size m_Size = new Size(80, 80);

        public GalleryOpera(ConnectManag Connect)
        {
            m_Resour = new ResourOprea(Connect);
        }

        public void SetImgSize(int Width, int Height)
        {
            m_Size = new Size(Width, Height);
        }

        public void AsyncLoad(IList List, IGalleryLoadImg Load)
        {
            foreach (BaseMeta Item in List)
            {
                string File = Load.GetFileName(Item);
                if (sys.IsNullOrEmpty(File)) continue;
                Image Img = m_Resour.DownloadImg(File);
                if (Img != null) Load.SetImg(Item, new Bitmap(Img, m_Size));
            }
        }
    }
}
