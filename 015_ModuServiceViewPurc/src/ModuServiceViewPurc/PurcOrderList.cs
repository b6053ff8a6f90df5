/*
 * Purchase order management screen built on OrderListView. InitParam creates the shop, supplier
 * and order operators, sets the title and hands the order object to the base as its query source.
 * The other overrides define the menu, query fields and order and detail columns. The delivery,
 * arrival and payment actions each load the selected order by SID and open an editor for it, and
 * only the delivery action refreshes the list afterwards.
 */
using ModuBase;
using ModuHandleSyem;
using ModuHandleBase;
using ModuHandleOrder;
using ModuViewBind;
using ModuHandlePurc;
using ModuServiceView;

namespace ModuServiceViewPurc
{
    //采购订单管理
    class PurcOrderList : OrderListView
    {
        private ShopOpera m_ShopOpera;
        private PurcSuppOpera m_SuppOpera;
        private PurcSuppOrder m_PurcOrder;
        //初始参数
        protected override void InitParam(OrderListView.OrderParam Param)
        {
            // CreateOrderList's display mappings use m_ShopOpera and m_SuppOpera created here.
            m_ShopOpera = new ShopOpera(m_Connect);
            m_SuppOpera = new PurcSuppOpera(m_Connect);
            m_PurcOrder = new PurcSuppOrder(m_Connect);
            Param.Title = "采购订单管理";
            // The same PurcSuppOrder instance also loads order details for the menu actions.
            Param.Query = m_PurcOrder;
            return;
        }
        //创建菜单
        protected override void CreateMenu(MenuBind Menu)
        {
            MenuBind.MenuGroup Group = Menu.AddMenuGroup("操作");
            Group.AddItem("物流", "Delivery", MenuBind.MenuImg.Open, OnDelivery);
            Group.AddItem("到货", "Arrive", MenuBind.MenuImg.WareInto, OnArrive);
            Group.AddItem("付款", "MoneyPay", MenuBind.MenuImg.Money, OnMoneyPay);
            return;
        }
        //创建查询
        protected override void CreateQuery(QueryViewBind QueryView)
        {
            QueryView.AddDateTime("开单时间", "OptTime");
            QueryView.AddText("单号", "PurcNo");
            return;
        }
        //创建订单列表
        protected override void CreateOrderList(ModuControl.ListViewData ListView)
        {
            ListView.InstColumn(new smap("ShopNo", "采购门店"
                , "PurcNo", "单号"
                , "SuppNo", "供应商"
                , "PurcSum", "计划金额"
                , "ArriveSum", "到货金额"
                , "ReturnSum", "退货金额"
                , "ArriveState", "到货状态"
                , "PayState", "付款状态"
                , "OptTime", "开单时间"
                ));
            //设置代码说明
            ListView.Source.SetColumnDisplay("ShopNo", m_ShopOpera.GetShopMap());
            ListView.Source.SetColumnDisplay("SuppNo", m_SuppOpera.SuppInfo.GetMap());
            // Arrival and payment states are stored as codes and shown through these maps.
            ListView.Source.SetColumnDisplay("ArriveState", PurcOpera.GetArriveStateMap());
            ListView.Source.SetColumnDisplay("PayState", PurcOpera.GetPayStateMap());
            //设置合计行
            ListView.Footer.SetFooterSum("PurcSum,ArriveSum,ReturnSum", "");
            return;
        }
        //创建明细列表
        protected override void CreateDetailList(ModuControl.ListViewData ListView)
        {
            ListView.InstColumn(new smap("ProdNo", "商品编号"
                , "ProdName", "商品名称"
                , "ProdUnit", "单位"
                , "Price", "单价"
                , "PurcQty", "采购数"
                ));
            return;
        }
        //物流
        private void OnDelivery(string Kay)
        {
            string SID = GetSelectSID();
            // An empty SID means no order is selected, and the action does nothing.
            if (SID == "") { return; }
            PurcOrderMasterMeta MObject = m_PurcOrder.GetOrderInfo(SID);
            //物流录入
            PurcDeliveryEdit DeliveryEdit = new PurcDeliveryEdit( MObject);
            // The list is reloaded through UpData only when the delivery editor reports success.
            if (!DeliveryEdit.Show(this)) { return; }
            UpData();
            return;
        }
        //到货
        private void OnArrive(string Kay)
        {
            string SID = GetSelectSID();
            if (SID == "") { return; }
            ///获取订单信息
            PurcOrderMasterMeta MObject = m_PurcOrder.GetOrderInfo(SID);
            //到货确认
            ShowForm(new PurcArriveEdit(MObject));
            return;
        }
        //付款
        private void OnMoneyPay(string Kay)
        {
            string SID = GetSelectSID();
            if (SID == "") { return; }
            ///获取订单信息
            PurcOrderMasterMeta MObject = m_PurcOrder.GetOrderInfo(SID);
            //付款录入
            ShowForm(new PurcPayEdit(MObject));
            return;
        }
    }
}
