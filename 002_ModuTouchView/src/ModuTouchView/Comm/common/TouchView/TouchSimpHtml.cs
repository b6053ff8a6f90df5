/*
 * Supplies the data operations of TouchSimpBase over a single layout line hosted in a
 * TouchSimpControl. SetPaneView builds that line from a ViewBind, using the view object given to
 * the constructor and the control's panel. GetViewList then wraps it in a one-element list.
 * SetPaneView has to run before any field or data call so the list holds a built line.
 */
using ModuBase;
using ModuViewBind;
using TorteRia;
using System.Windows.Forms;

namespace NorleZo
{
    /// <summary>
    /// 简单控件类
    /// </summary>
    public class TouchSimpHtml : TouchSimpBase
    {
        private TouchSimpControl m_Control;
        private object m_BaseView;
        /// <summary>
        /// Stays null until SetPaneView builds it.
        /// </summary>
        private LayoutLineBind m_LayoutView = null;

        /// <summary>
        /// 创建模块视图
        /// </summary>
        public TouchSimpHtml(object View)
        {
            m_BaseView = View;
            m_Control = new TouchSimpControl();
        }
        protected override UserControl GetUserControl()
        {
            return m_Control;
        }
        public UserControl GetControl()
        {
            return m_Control;
        }
        protected override vector<LayoutLineBind> GetViewList()
        {
            // A new one-element list is built on each call, so the line built by SetPaneView is
            // always the only item.
            vector<LayoutLineBind> tViewList = new vector<LayoutLineBind>();
            tViewList.Add(m_LayoutView);
            return tViewList;
        }

        /// <summary>
        /// 设置背景色
        /// </summary>
        public void SetBackColor(string Color)
        {
            m_Control.SetBackColor(Color);
        }

        /// <summary>
        /// 设置事件
        /// </summary>
        public void SetKeyEvent(TouchHtmlKeyEvent Call)
        {
            m_Control.SetKeyEvent(Call);
        }

        /// <summary>
        /// 设置保持焦点
        /// </summary>
        /// <param name="Kay"></param>
        public void SetKeepFocus(string Kay)
        {
            m_Control.SetKeepFocus(Kay);
        }

        /// <summary>
        /// 设置主视图
        /// </summary>
        public void SetPaneView(ViewBind View)
        {
            // Each call replaces the earlier line with a new one; SetAssem runs before Init, ahead
            // of the build.
            m_LayoutView = new LayoutLineBind();
            m_LayoutView.SetAssem(m_BaseView);
            m_LayoutView.Init(m_Control.GetPanelView(), View);
        }

        /// <summary>
        /// 获取模型
        /// </summary>
        public LayoutBind GetLayoutBind()
        {
            // Returns the same line that GetViewList wraps; it is null before SetPaneView.
            return m_LayoutView;
        }
    }
}
