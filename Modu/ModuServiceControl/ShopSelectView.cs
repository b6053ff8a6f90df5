/*
 * Multi-check picker over shops, showing each shop's number and name.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuServiceControl
{
    // 门店选择
    public class ShopSelectView : CheckSelectView
    {
        private ConnectManag m_Connect;

        public ShopSelectView(ConnectManag Connect) : base("选择门店", new smap("ShopNo", "门店编号", "ShopName", "门店名称"))
        {
            m_Connect = Connect;
        }

        protected override vmap LoadData()
        {
            // Called once through the base class cache.
            return new ShopOpera(m_Connect).GetShopMap().ToVmap("ShopNo", "ShopName");
        }
    }
}
