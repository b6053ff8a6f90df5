/*
 * Reads customer-related rules from shop configuration.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleChie
{
    // 客户规则：门店配置
    public class ChieRuleOpera
    {
        private SyemOpera m_SyemOpera;

        public ChieRuleOpera(ConnectManag Connect)
        {
            m_SyemOpera = new SyemOpera(Connect);
        }

        public ChieDeliInputType GetDeliInputType(string ShopNo)
        {
            // The integer config value is cast directly. A number with no named member still
            // converts unchanged.
            return (ChieDeliInputType)m_SyemOpera.GetShopConfigInt(ShopNo, "ChieDeliInput");
        }
    }
}
