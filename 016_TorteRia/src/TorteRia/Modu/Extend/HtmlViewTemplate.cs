/*
 * Connects an HtmlContentControl to the HtmlTemplateBase contract. The template is read from the
 * control's HtmlTemplate and image collections are assigned to its HtmlImages, so the base class
 * works with the control only through these two overrides.
 */
using DevExpress.Utils.Html;
using ModuData;
using ModuViewBind;

using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace TorteRia.Extend
{
    /// <summary>
    /// Html的模板
    /// </summary>
    public class HtmlViewTemplate:HtmlTemplateBase
    {
        //Html内容视图
        private HtmlContentControl  m_HtmlView;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="View"></param>
        public HtmlViewTemplate(HtmlContentControl View) 
        {
            m_HtmlView = View;
        }

        //获取模板
        protected override HtmlTemplate GetTemplate()
        {
            return m_HtmlView.HtmlTemplate;
        }

        //设置图片集合
        protected override void SetImages(SvgImageCollection Img)
        {
            m_HtmlView.HtmlImages = Img;
        }



    }
}
