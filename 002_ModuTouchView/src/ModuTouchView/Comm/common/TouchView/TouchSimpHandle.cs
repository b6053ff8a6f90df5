/*
 * Supplies the data operations of TouchSimpBase over a TouchSimpPanel created from the given view
 * object. The panel provides the hosting control and the line list. Layout setters, header search,
 * header badges, the header query condition, key events and keep-focus all forward to the panel.
 * Field lookups fall back to the panel's header query when no view line returns a value.
 */
using ModuBase;
using ModuViewBind;
using TorteRia;
using System.Windows.Forms;

namespace NorleZo
{
    /// <summary>
    /// 简单句柄类
    /// </summary>
    public class TouchSimpHandle : TouchSimpBase
    {
        /// <summary>
        /// Created once in the constructor and held for the handle's lifetime; every call below
        /// goes through it.
        /// </summary>
        private TouchSimpPanel m_TouchPanel;

        /// <summary>
        /// 创建模块视图
        /// </summary>
        public TouchSimpHandle(object View)
        {
            m_TouchPanel = new TouchSimpPanel(View);
        }
        protected override UserControl GetUserControl()
        {
            return m_TouchPanel;
        }
        protected override vector<LayoutLineBind> GetViewList()
        {
            return m_TouchPanel.GetViewList();
        }
        /// <summary>
        /// Consulted by the base GetFieldValue only after no view line returned a non-empty value;
        /// it reads the key from the panel's head query.
        /// </summary>
        protected override string GetHeadValue(string Kay)
        {
            return m_TouchPanel.GetHeadQuery()[Kay];
        }

        /// <summary>
        /// 设置面板标题
        /// </summary>
        public void SetHeadView(HeadViewBind View)
        {
            m_TouchPanel.SetHeadView(View);
        }

        /// <summary>
        /// 设置主视图
        /// </summary>
        public void SetPaneView(ViewBind View)
        {
            m_TouchPanel.SetPaneView(View);
        }

        /// <summary>
        /// 设置主底视图
        /// </summary>
        public void SetPaneFoot(FootViewBind View)
        {
            m_TouchPanel.SetPaneFoot(View);
        }

        /// <summary>
        /// 设置右视图
        /// </summary>
        public void SetRightView(ViewBind View)
        {
            m_TouchPanel.SetRightView(View);
        }

        /// <summary>
        /// 设置右底视图
        /// </summary>
        public void SetRightFoot(FootViewBind View)
        {
            m_TouchPanel.SetRightFoot(View);
        }

        /// <summary>
        /// 设置右侧宽度
        /// </summary>
        public void SetRightWidth(int Width)
        {
            m_TouchPanel.SetRightWidth(Width);
        }

        /// <summary>
        /// 设置主侧宽度
        /// </summary>
        public void SetPaneWidth(int Width)
        {
            m_TouchPanel.SetPaneWidth(Width);
        }

        /// <summary>
        /// 获取搜索值
        /// </summary>
        public string GetHeadSearch()
        {
            return m_TouchPanel.GetHeadSearch();
        }

        /// <summary>
        /// 设置搜索值
        /// </summary>
        public void SetHeadSearch(string Value)
        {
            m_TouchPanel.SetHeadSearch(Value);
        }

        /// <summary>
        /// 设置标题数据
        /// </summary>
        public void SetHeadBadge(smap Data)
        {
            m_TouchPanel.SetHeadBadge(Data);
        }

        /// <summary>
        /// 获取标题查询条件
        /// </summary>
        public DBWhere GetHeadWhere()
        {
            // Builds the query condition from the panel header.
            return m_TouchPanel.GetHeadWhere();
        }

        /// <summary>
        /// 设置事件
        /// </summary>
        public void SetKeyEvent(TouchHtmlKeyEvent Call)
        {
            m_TouchPanel.SetKeyEvent(Call);
        }

        /// <summary>
        /// 设置保持焦点
        /// </summary>
        /// <param name="Kay"></param>
        public void SetKeepFocus(string Kay)
        {
            // Passes the key on to the panel, which decides which control keeps focus.
            m_TouchPanel.SetKeepFocus(Kay);
        }
    }
}
