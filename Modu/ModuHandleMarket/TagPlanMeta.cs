/*
 * GetItemMap splits TagItem on commas and maps each tag to itself, so "A,B" gives A→A and B→B.
 */
using ModuBase;

namespace ModuHandleMarket
{
    // 订单标记方案：Market_TagPlan；TagItem 为可选的标记（逗号分隔）
    public class TagPlanMeta : BaseMeta
    {
        public string PlanName { get; set; } = "";
        public TagItemType ItemType { get; set; }
        public string TagItem { get; set; } = "";

        public smap GetItemMap()
        {
            return sys.separ(TagItem, ',').Tosmap(s => s, s => s);
        }
    }
}
