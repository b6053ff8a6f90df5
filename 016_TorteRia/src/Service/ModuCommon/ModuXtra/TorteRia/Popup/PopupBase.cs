/*
 * Shared base for the popup classes, giving each a way to place its popup below or above the
 * clicked element. The choice depends on how far down that element sits.
 */
using ModuBase;
using System.Windows.Forms;
using System.Drawing;
using ModuData;
using ModuControl;

namespace TorteRia
{
    /// <summary>
    /// 弹出基类
    /// </summary>
    abstract class PopupBase
    {
        /// <summary>
        /// 获取弹出位置
        /// </summary>
        protected Point GetPopupPoint(HtmlEventArgs Event,int Height)
        {
            // When the element's top is above 600, the popup opens 30 scaled units below that top.
            // Otherwise it opens above, moved up by the scaled popup height plus 5. For example, Y
            // 700 with height 350 moves up by the scaled 355.
            if(Event.Bounds.Location.Y < 600)
            {
                return new Point(Event.Bounds.Location.X, Event.Bounds.Location.Y + LayoutScaleDPI.GetScaleHeight(30));
            }
            else
            {
                return new Point(Event.Bounds.Location.X, Event.Bounds.Location.Y - LayoutScaleDPI.GetScaleHeight(Height + 5));
            }
        }
    }
}
