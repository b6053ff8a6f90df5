/*
 * GalleryOpera.AsyncLoad calls GetFileName for each item, then calls SetImg only when an image
 * downloads.
 */
using System.Drawing;
using ModuBase;

namespace ModuHandleBase
{
    // 图片加载的对象：取图片路径，放回载入的图片
    public interface IGalleryLoadImg
    {
        string GetFileName(BaseMeta Item);
        void SetImg(BaseMeta Item, Image Img);
    }
}
