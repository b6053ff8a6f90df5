/*
 * Returns the active discount plans that apply to a shop today. Every State 1 plan is loaded, and
 * the shop and date-range rules are then applied in memory in PrefNo order.
 */
using ModuBase;
using ModuData;

namespace ModuHandleDisc
{
    // 优惠方案：Disc_PrefInfo（State=1，门店 ShopInfo 逗号分隔空为全部，BeginDay..EndDay 空为不限）
    public class DiscOpera
    {
        private BaseDB m_DB;

        public DiscOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 门店今天可用的方案
        public DiscInfoList GetDiscList(string ShopNo)
        {
            string Day = sys.GetDay();
            DiscInfoList List = new DiscInfoList();
            foreach (smap Row in m_DB.GetSqlTable("Disc_PrefInfo", new DBWhere("State", "1"), "PrefNo").each())
            {
                // An empty ShopInfo applies to every shop. Otherwise the shop must appear in the
                // comma list.
                if (Row["ShopInfo"] != "" && !sys.separ(Row["ShopInfo"], ',').find(ShopNo)) continue;
                // The days are compared as ordinal text, so stored days must use the same format
                // as sys.GetDay. Both ends are inclusive: a plan that begins or ends today is
                // kept.
                if (Row["BeginDay"] != "" && string.CompareOrdinal(Row["BeginDay"], Day) > 0) continue;
                if (Row["EndDay"] != "" && string.CompareOrdinal(Row["EndDay"], Day) < 0) continue;
                DiscInfoMeta Item = new DiscInfoMeta();
                Item.SetValue(Row);
                List.Add(Item);
            }
            return List;
        }
    }
}
