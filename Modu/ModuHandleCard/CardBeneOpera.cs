/*
 * Looks up benefit types through a TableInfo over Card_BeneType, keyed by BeneNo.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleCard
{
    // 权益种类：Card_BeneType
    public class CardBeneOpera
    {
        private TableInfo<BeneCardInfoMeta> m_BeneType;

        public CardBeneOpera(ConnectManag Connect)
        {
            m_BeneType = new TableInfo<BeneCardInfoMeta>(Connect.GetServerDB(), "Card_BeneType", "BeneNo", "BeneName");
        }

        public smap GetBeneMap()
        {
            // Map from benefit number to BeneName.
            return m_BeneType.GetMap();
        }
    }
}
