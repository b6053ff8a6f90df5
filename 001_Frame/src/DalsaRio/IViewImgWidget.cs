/*
 * Contract for a widget that keeps an image file path and displays an image.
 */
using ModuBase;
using ModuCloud;
using TorteRia;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaRio
{
    public interface IViewImgWidget
    {
        string GetPath();
        void SetPath(string FileName);
        void SetImg(Image Img);
    }
}
