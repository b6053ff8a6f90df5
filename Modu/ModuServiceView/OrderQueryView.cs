/*
 * Puts a date range and a shop picker ahead of the subclass's query fields. m_ShopOpera is created
 * before base.Show, because base.Show already calls the subclass's query, list and data hooks.
 */
using ModuHandleBase;
using ModuServiceControl;
using ModuViewBind;

namespace ModuServiceView
{
    // 统计查询列表：查询栏先有日期区间 OptTime 与门店 ShopNo，数据由 QueryData/QueryDetail 给出
    public abstract class OrderQueryView : OrderListView
    {
        protected ShopOpera m_ShopOpera;

        public override void Show()
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            base.Show();
        }

        protected override void InitQuery(QueryViewBind QueryView)
        {
            QueryView.AddDateTime("日期", "OptTime");
            QueryView.AddSelectList("门店", "ShopNo", new ShopSelectView(m_Connect));
            CreateQuery(QueryView);
        }
    }
}
