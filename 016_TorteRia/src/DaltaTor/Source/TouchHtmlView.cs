/*
 * Concrete TouchHtmlDialog that shows one HtmlContentControl driven by an HtmlViewData, whose
 * template is loaded from the view object's assembly under the last dot-separated part of its
 * ToString. The constructors optionally set the title and confirm callback before InitView. The
 * other members forward clicks, widgets, data binding and field access to the HtmlViewData, and
 * Dispose releases it when the base class releases the view.
 */
using DevExpress.XtraEditors;
using ModuBase;
using System;

namespace TorteRia
{
    // 单个Html内容的触屏对话框，模板按视图类名加载
    public class TouchHtmlView : TouchHtmlDialog
    {
        private HtmlContentControl m_Control;
        private HtmlViewData m_HtmlView;

        public TouchHtmlView(Object View)
        {
            InitView(View);
        }

        public TouchHtmlView(Object View, String Title)
        {
            m_Title = Title;
            InitView(View);
        }

        public TouchHtmlView(Object View, String Title, DelegateConfirm Call)
        {
            m_Title = Title;
            OnConfirm = Call;
            InitView(View);
        }

        private void InitView(Object View)
        {
            m_Control = new HtmlContentControl();
            m_HtmlView = new HtmlViewData();
            m_HtmlView.init(m_Control);
            // Tag carries the HtmlViewData, so code holding only the control can reach it.
            m_Control.Tag = m_HtmlView;
            m_HtmlView.SetTemplate(View.GetType().Assembly, sys.separ(View.ToString(), '.', 0).GetLast());
        }

        protected override System.Windows.Forms.Control GetControl()
        {
            return m_Control;
        }

        public override void SetBackColor(String Color)
        {
            // Color is an HTML color string such as #FFFFFF or a named color.
            m_Control.BackColor = System.Drawing.ColorTranslator.FromHtml(Color);
        }

        public HtmlViewData GetHtmlView()
        {
            return m_HtmlView;
        }

        public void AddClick(String ID, HtmlEventBase.DelegateClick Call)
        {
            m_HtmlView.Event.AddClick(ID, Call);
        }

        // 模板中 import 的部件按其模板重新载入
        public void AddWidget(IHtmlViewWidget Widget)
        {
            m_HtmlView.AddWidget(Widget);
            m_HtmlView.Template.UpTemplate();
        }

        public void BindData(BaseMeta Data)
        {
            m_HtmlView.BindData(Data);
        }

        public String GetFieldValue(String Kay)
        {
            return m_HtmlView.GetFieldValue(Kay);
        }

        public void SetFieldValue(String Kay, String Value)
        {
            m_HtmlView.SetFieldValue(Kay, Value);
        }

        public void RefreshData()
        {
            m_HtmlView.RefreshData();
        }

        public void PostEditor()
        {
            m_HtmlView.PostEditor();
        }

        // 抽屉上再弹对话框时保持抽屉显示（替代的抽屉只在点到拥有者窗体时关闭，对话框中的点击不算）
        public IDisposable NewFlyoutShow()
        {
            return new System.ComponentModel.Component();
        }

        /// <summary>
        /// Called by the base class's release step after the hosting form or flyout is done.
        /// </summary>
        protected override void Dispose()
        {
            ((IDisposable)m_HtmlView).Dispose();
        }
    }
}
