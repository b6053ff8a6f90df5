/*
 * Lists purchase payment orders with query filters and a detail grid of the stock-in orders each
 * payment settles. It adds a single menu action that confirms the selected payment. The list base
 * class drives the screen through the overridden hooks: InitParam for the query and edit form,
 * then the menu, query, list and detail builders.
 */
using ModuBase;
using ModuControl;
using ModuData;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;
using ModuHandlePurc;

namespace ModuServiceViewPurc
{
    //采购付款
    class PurcPayList : OrderListView
    {
        private PurcSuppOpera m_SuppOpera;
        private PurcBankOpera m_BankOpera;
        private PurcPayOrder m_PayOrder;

        /// <summary>
        /// The operation objects are created here because the column display maps built later need
        /// them.
        /// </summary>
        protected override void InitParam(OrderParam Param)
        {
            m_SuppOpera = new PurcSuppOpera(m_Connect);
            m_BankOpera = new PurcBankOpera(m_Connect);
            m_PayOrder = new PurcPayOrder(m_Connect);


            Param.Title = "采购付款";
            Param.Query = m_PayOrder;
            Param.Edit = typeof(PurcPayEdit);
        }
        protected override void CreateMenu(MenuBind Menu)
        {
            MenuBind.MenuGroup PayGroup = Menu.AddMenuGroup("资金");
            PayGroup.AddItem("确认付款", "Apply", MenuBind.MenuImg.Apply, OnApplyData);
            }

        protected override void CreateQuery(QueryViewBind QueryView)
        {
            QueryView.AddDateTime("开单时间", "OptTime");
            QueryView.AddText("单号", "ExchNo");
        }
        protected override void CreateOrderList(ListViewData ListView)
        {
            ListView.InstColumn(new smap() { { "ExchNo", "单号" }, { "SuppNo", "供应商" }, 
            { "BankNo", "付款账户" }, { "PaySum", "实付金额" }, 
            { "FloatAmt", "优惠金额" }, { "OptTime", "操作时间" }, { "State", "状态" }});
            // Supplier, bank and state codes are shown as names through lookup maps loaded when
            // the list is built.
            ListView.Source.SetColumnDisplay("SuppNo", m_SuppOpera.SuppInfo.GetMap());
            ListView.Source.SetColumnDisplay("BankNo", m_BankOpera.GetBankMap());
            ListView.Source.SetColumnDisplay("State", PurcOpera.GetOrderStateMap());
        }
        protected override void CreateDetailList(ListViewData ListView)
        {
            ListView.InstColumn(new smap() { { "StorExchNo", "入库单号" }, { "MoneyAmt", "核销金额" } });
            }


        /// <summary>
        /// Does nothing when no row is selected. A failed check shows its own error text, and a
        /// failed confirm shows a general message. The list is refreshed only after a successful
        /// confirm.
        /// </summary>
        private void OnApplyData(string Kay)
        {
            string SID = GetSelectSID();
            if (SID == "") return;
            string Err = "";
            if (!m_PayOrder.VerifConfirm(SID, out Err))
            {
                ToastView.Show(this, Err);
                return;
            }
            if (!m_PayOrder.ConfirmOrder(SID))
            {
                ToastView.Show(this, "确认失败!");
                return;
            }
            ToastView.Show(this, "确认成功!");
            UpData();
        }

    }
}
