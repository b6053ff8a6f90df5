/*
 * Base for customer pages. The constructor stores the customer record. InitControl builds a header
 * with the subclass title and the customer name, plus a pane with one list field. Subclasses must
 * supply GetTitle and may override GetColumn and GetData; by default the list has a single row,
 * the customer record itself.
 */
using ModuBase;
using ModuClientView;
using ModuControl;
using ModuHandleChie;
using ModuViewBind;
using NorleZo;
using TorteRia;

namespace ModuClientViewChie
{
    // 客户的页面：标题带客户名称，列表为客户信息（或其单据）
    public abstract class ChiePageView : BaseView
    {
        protected ChieInfoMeta m_ChieInfo;
        private TouchSimpHandle m_ViewFrom;

        protected ChiePageView(ChieInfoMeta ChieInfo)
        {
            m_ChieInfo = ChieInfo;
        }

        protected abstract string GetTitle();

        protected virtual smap GetColumn()
        {
            return new smap("ChieNo", "客户编号", "ChieName", "客户名称", "Mobile", "电话", "ContactName", "联系人姓名", "ContactMobile", "联系人电话");
        }

        protected virtual vmap GetData()
        {
            vmap Data = new vmap();
            Data.Add(m_ChieInfo.GetValue());
            return Data;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchSimpHandle(this);
            HeadViewBind Head = new HeadViewBind();
            // For example, title 购卡开单 and customer name X give the header 购卡开单 - X; clicking the
            // title goes back.
            Head.AddTitle(GetTitle() + " - " + m_ChieInfo.ChieName, OnBackClick);
            m_ViewFrom.SetHeadView(Head);
            ViewBind Pane = new ViewBind();
            Pane.AddField(new FieldListView("DataList", OnCreateList));
            m_ViewFrom.SetPaneView(Pane);
            AddViewFrom(m_ViewFrom);
            // Columns reach the list through the OnCreateList callback, and rows are bound here
            // after the view is added.
            m_ViewFrom.SetFieldSource("DataList", GetData());
        }

        private void OnCreateList(string Kay, ListViewData ListView)
        {
            ListView.InstColumn(GetColumn());
        }

        private void OnBackClick(string ID, HtmlEventArgs Event)
        {
            BackView();
        }
    }
}
