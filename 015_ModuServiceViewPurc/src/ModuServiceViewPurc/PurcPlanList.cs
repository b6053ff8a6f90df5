/*
 * Lists purchase plan orders on the base order-list view. One PurcPlanOrder acts as both the query
 * and the audit handler, and PurcPlanEdit is given as the edit form type. No extra menu items are
 * added. Detail rows get unit and format columns added by the unit handler before display.
 */
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuHandleBase;
using ModuViewBind;
using ModuViewForm;
using ModuServiceView;
using ModuHandlePurc;
using ModuViewBox;

namespace ModuServiceViewPurc
{
    /// <summary>
    /// 采购计划单管理
    /// </summary>
    class PurcPlanList: OrderListView
    {
        private ShopOpera m_ShopOpera;
        private ProdUnitOpera m_UnitOpera;

        protected override void InitParam(OrderParam Param)
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            m_UnitOpera = new ProdUnitOpera(m_Connect);

            // The same handler instance is shared between Query and Audit.
            PurcPlanOrder handle = new PurcPlanOrder(m_Connect);

            Param.Title = "采购计划管理";
            Param.Query = handle;
            Param.Audit = handle;
            // The edit form is passed as a type, not as an instance.
            Param.Edit = typeof(PurcPlanEdit);
        }

        protected override void CreateMenu(MenuBind Menu)
        {
        }

        protected override void CreateQuery(QueryViewBind QueryView)
        {
            QueryView.AddDateTime("开单时间", "OptTime");
            QueryView.AddText("单号", "PurcNo");
        }

        protected override void CreateOrderList(ListViewData ListView)
        {
            ListView.InstColumn(new smap(
                "ShopNo", "采购门店",
                "PurcNo", "单号",
                "PurcSum", "采购金额",
                "OptTime", "开单时间",
                "OptNote", "备注",
                "AuditFlag", "审核状态"
            ));
            // Only the shop column gets a display map; AuditFlag is shown as stored.
            ListView.Source.SetColumnDisplay("ShopNo", m_ShopOpera.GetShopMap());
        }

        protected override void CreateDetailList(ListViewData ListView)
        {
            ListView.InstColumn(new smap(
               "ProdNo", "商品编号",
               "ProdName", "商品名称",
               "ProdUnit", "单位",
               "UnitFormat", "规格",
               "Price", "单价",
               "PurcQty", "采购数"
            ));
        }

        protected override void TransDetail(ref vmap Data)
        {
            // Extends the detail rows using the purchase-order unit rules on the PurcQty column,
            // then fills UnitFormat for each ProdNo.
            m_UnitOpera.ExtendProdUnit(ProdUnitOrderType.PurcOrder, Data, new ProdUnitColumn("PurcQty"));
            m_UnitOpera.ExtendUnitFormat(Data, "UnitFormat", "ProdNo");
        }

    }
}
