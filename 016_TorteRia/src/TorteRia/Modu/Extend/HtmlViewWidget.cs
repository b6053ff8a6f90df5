/*
 * Adapts an HtmlContentControl plus an HtmlViewData to the HtmlWidgetBase contract. The control
 * acts as the owner and is the target of refreshes. Display text and field reads and writes go to
 * the HtmlViewData by key. The HtmlEventArgs passed to field access is ignored here.
 */
using ModuBase;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    /// <summary>
    /// Html视图小部件
    /// </summary>
    public class HtmlViewWidget : HtmlWidgetBase
    {
        //html内容控件
        private HtmlContentControl m_Control;
        //html视图
        private HtmlViewData m_HtmlView;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="View">html内容控件</param>
        /// <param name="HtmlView">html视图</param>
        public HtmlViewWidget(HtmlContentControl View, HtmlViewData HtmlView)
        {
            m_Control = View;
            m_HtmlView = HtmlView;
            // This registration runs once per widget instance, at construction.
            m_HtmlView.Event.AddExtendEvent(OnHtmlClick);
        }

        //获取拥有者
        protected override Control GetOwner()
        {
            return m_Control;
        }

        //刷新数据
        protected override void RefreshData()
        {
            m_Control.RefreshDataContext();
        }

        //增加显示文本
        protected override void AddDisplayText(string Column, smap Data)
        {
            m_HtmlView.Format.SetDisplay(Column, Data);
        }

        //设置字段的值
        protected override void SetFieldValue(HtmlEventArgs Event,string Kay, string Value)
        {
            m_HtmlView.SetFieldValue(Kay, Value);
        }

        //读取字段的值
        protected override string GetFieldValue(HtmlEventArgs Event,string Kay)
        {
            return m_HtmlView.GetFieldValue(Kay);
        }


    }
}
