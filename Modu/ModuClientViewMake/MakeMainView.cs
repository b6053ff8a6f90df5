/*
 * Factory production home page. Its header has a title that goes back and a menu button that asks
 * the page manager to show its popup menu.
 */
using ModuClientView;
using ModuData;
using NorleZo;
using TorteRia;

namespace ModuClientViewMake
{
    // 工厂生产首页：标题与打开导航菜单的按钮
    public class MakeMainView : BaseView
    {
        private TouchSimpHandle m_ViewFrom;

        public static BaseView GetView(ConnectManag Connect)
        {
            return new MakeMainView();
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchSimpHandle(this);
            HeadViewBind Head = new HeadViewBind();
            Head.AddTitle("生产", (ID, Event) => BackView());
            Head.AddButton("Menu", "菜单", OnMenuClick);
            m_ViewFrom.SetHeadView(Head);
            AddViewFrom(m_ViewFrom);
        }

        private void OnMenuClick(string ID, HtmlEventArgs Event)
        {
            // Passes an empty key and no parameters; ManageView forwards these to the popup
            // callback its owner set, and does nothing if none is set.
            m_ManageView.ShowPopupMenu("", null);
        }
    }
}
