/*
 * Layout binding that takes the line layout of its base class and swaps in a table panel and a
 * navigation frame. It gives HTML view fields a zero margin, and every other field keeps the base
 * style.
 */
using System.Windows.Forms;
using ModuBase;
using ModuData;
using ModuClientView.Control;
using ModuViewBind;
using TorteRia.Layout;

namespace TorteRia
{
    /// <summary>
    /// 排版类基类实现
    /// </summary>
    public class LayoutHtmlBind : LayoutLineBind
    {
        /// <summary>
        /// 创建布局容器
        /// </summary>
        protected override LayoutPanelBase CreateLayoutPanel()
        {
            return new LayoutPanelTable();
        }
        /// <summary>
        /// 创建布局边框
        /// </summary>
        protected override LayoutFrameBase CreateLayoutFrame()
        {
            return new LayoutFrameNavigat();
        }
        /// <summary>
        /// 获取字段样式
        /// </summary>
        protected override ViewStyle GetFieldStyle(FieldBind item)
        {
            // Only FieldHtmlView items get Margin 0. All other field types fall through to the
            // base class's style.
            if (item is FieldHtmlView)
                return new ViewStyle { Margin = 0 };
            else
                return base.GetFieldStyle(item);
        }
    }
}
