/*
 * Customer screen with a search head, a customer list pane and an HTML detail panel on the right.
 * A search reloads the list through FindChieData, then refreshes the detail. Selecting a row also
 * refreshes the detail by building a ChieEntityMeta for the selected ChieNo and binding it to the
 * panel. m_SelectChieNo records the customer whose detail loaded successfully. The panel's
 * NewOrder clicks use it, and the event Slot picks both the permission key and the target view.
 */
using System.Collections.Generic;
using ModuClientView;
using ModuBase;
using ModuViewBind;
using ModuData;
using ModuControl;
using ModuViewBox;
using ModuConfig;
using TorteRia;
using ModuHandleChie;
using ModuHandleBase;
using ModuClientViewChie;
using NorleZo;
using DaltaTorChie.View;

namespace DaltaTorChie
{
    //客户信息
    class ChieInfoView : BaseView
    {
        private TouchSimpHandle m_ViewFrom;                               //视图窗体
        private ShopOpera m_ShopOpera = null;                             //门店业务操作
        private ChieInfoHandle m_Handle = null;                           //客户信息处理
        /// <summary>
        /// Empty means no customer detail is currently loaded.
        /// </summary>
        private string m_SelectChieNo = "";

        public override void InitControl()
        {
            // The form is created and fully bound before it is added to the view.
            m_ViewFrom = new TouchSimpHandle(this);
            InitBind();
            AddViewFrom(m_ViewFrom);
        }

        //初始化绑定
        private void InitBind()
        {
            // Both helpers use this view's connection and must exist before the list and panel
            // callbacks run.
            m_ShopOpera = new ShopOpera(m_Connect);
            m_Handle = new ChieInfoHandle(m_Connect);

            //头部绑定
            HeadViewBind headViewbind = new HeadViewBind();
            headViewbind.AddTitle("客户", OnBackClick);
            headViewbind.AddSearch();
            headViewbind.AddButtonQuery(OnSearch);
            m_ViewFrom.SetHeadView(headViewbind);

            //面板绑定
            ViewBind PaneBind = new ViewBind();
            PaneBind.AddField(new FieldListView("ChieList", OnChieListCreate));
            m_ViewFrom.SetPaneView(PaneBind);

            //客户信息绑定
            ViewBind RightBind = new ViewBind();
            RightBind.AddField(new FieldHtmlView("InfoView", OnCreateInfoView));
            m_ViewFrom.SetRightView(RightBind);
            m_ViewFrom.SetRightWidth(400);
        }

        private void OnChieListCreate(string kay, ListViewData ListView)
        {
            //设置默认字段
            ListView.InstColumn(new smap("ChieNo", "客户编号", "ChieName", "客户名称", "Mobile", "电话", "ContactName", "联系人姓名", "ContactMobile", "联系人电话", "ShopNo", "所属门店", "ArrearSum", "欠款金额", "Balance", "账户余额"));
            // Both money columns are hidden, but they keep a Money4 format.
            ListView.Column.SetVisible("ArrearSum", false);
            ListView.Format.SetFormat("ArrearSum", ColumnDataType.Money4);
            ListView.Column.SetVisible("Balance", false);
            ListView.Format.SetFormat("Balance", ColumnDataType.Money4);
            // Shows shop names in place of ShopNo values, using the shop map.
            ListView.Source.SetColumnDisplay("ShopNo", m_ShopOpera.GetShopMap());

            ListView.SetCallRowSelect(OnChieListSelect);
        }

        private void OnCreateInfoView(string kay, HtmlViewData HtmlView)
        {
            //添加事件绑定
            HtmlView.Event.AddClick("Link", OnLink);

            //添加事件绑定
            HtmlView.Event.AddClick("NewOrder", OnNewOrder);
            
            //关闭详情
            HtmlView.Event.AddClick("Close", OnCloseClick);
        }

        /// <summary>
        /// The same name selects both the HTML and the CSS of the detail panel.
        /// </summary>
        private void SetTemplate(string Name)
        {
            var view = m_ViewFrom.GetHtmlView("InfoView");
            view.Template.SetHtml(Name);
            view.Template.SetCss(Name);
        }

        //跳转列表页
        private void OnLink(string ID, HtmlEventArgs Event)
        {
            // The clicked link's Slot is the template name to switch to.
            SetTemplate(Event.Slot);
        }

        //关闭
        private void OnCloseClick(string ID, HtmlEventArgs Event)
        {
        }

        //新开订单
        private void OnNewOrder(string ID, HtmlEventArgs Event)
        {
            // Guards against clicks before a detail has loaded or after a load failed.
            if (m_SelectChieNo == "")
            {
                ToastView.Show(this, "请先选择一个客户！");
                return;
            }

            // Customer info is read again at click time, not taken from the bound detail.
            ChieInfoMeta ChieInfo = m_Handle.GetChieInfo(m_SelectChieNo);

            //查看列表
            if (Event.Slot == "List")
            {
                // The List slot skips VerifNewOrder and only opens the customer's buy order list.
                ShowSwitch(new BuyOrderList(ChieInfo));
                return;
            }

            //验证
            string err;
            // The Slot doubles as the permission key checked by VerifNewOrder.
            if (!m_Handle.VerifNewOrder(ChieInfo, Event.Slot, out err))
            {
                ToastView.Show(this, err);
                return;
            }

            // A slot that passes verification but matches none of the branches below does nothing.
            if (Event.Slot == "Pre")
            {
                //界面显示
                ChieBlendType ViewType = ChieBlendType.全部;
                // An empty PreNo is passed along with ChieBlendType.全部.
                string PreNo = "";
                ShowSwitch(new PreOrderEdit(ChieInfo, ViewType, PreNo));
            }
            else if (Event.Slot == "Deli")
            {
                ShowSwitch(new BuyNewDeli(ChieInfo));
            }
            else if (Event.Slot == "Card")
            {
                ShowSwitch(new BuyNewCard(ChieInfo));
            }
            else if (Event.Slot == "Ticket")
            {
                ShowSwitch(new BuyNewTicket(ChieInfo));
            }
            else if (Event.Slot == "Pay")
            {
                ShowSwitch(new ChieNewPay(ChieInfo));
            }
        }

        private void OnChieListSelect(smap Info)
        {
            UpDetail();
        }

        //查询
        private void OnSearch(string ID, HtmlEventArgs Event)
        {
            UpData();
        }

        //数据更新
        private void UpData()
        {
            //加载列表
            {
                string Search;
                Search = m_ViewFrom.GetHeadSearch();

                m_ViewFrom.SetFieldSource("ChieList", m_Handle.FindChieData(Search));
            }

            UpDetail();
        }

        //详情更新
        private void UpDetail()
        {
            // Cleared first, so an empty selection or a failed load leaves no customer selected.
            m_SelectChieNo = "";

            // Empty when no row is selected, in which case the panel keeps its previous content.
            string ChieNo = m_ViewFrom.GetListView("ChieList").GetSelected("ChieNo");
            if (ChieNo == "") return;

            ChieEntityMeta ChieMeta = m_Handle.GetChieEntity(ChieNo);
            if (ChieMeta == null)
            {
                ToastView.Show(this, "读取客户信息失败！");
                return;
            }

            var view = m_ViewFrom.GetHtmlView("InfoView");
            // Binding the entity exposes computed values such as DeliCount, PayTop and IsPay to
            // the template.
            view.BindData(ChieMeta);
            m_SelectChieNo = ChieNo;
        }

        private void OnBackClick(string ID, HtmlEventArgs Event)
        {
            BackView();
        }
    }
}
