/*
 * Ties the PrefNo and PrefName of one gift plan to the goods picked from it; GiveOrder checks
 * those goods and GiveDraw logs them.
 */
using ModuBase;
using ModuHandleBase;

namespace ModuHandleGive
{
    // 一个赠送方案选定的物品
    public class GiveInfoMeta : BaseMeta
    {
        public string PrefNo { get; set; } = "";
        public string PrefName { get; set; } = "";
        public GoodsList GiveList;

        public GiveInfoMeta(GivePlanMeta Plan, GoodsList Goods)
        {
            PrefNo = Plan.PrefNo;
            PrefName = Plan.PrefName;
            GiveList = Goods;
        }
    }
}
