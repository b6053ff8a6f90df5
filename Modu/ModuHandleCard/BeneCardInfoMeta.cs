/*
 * One benefit row on a card: the benefit number and its last valid date, as read by CardBeneQuery.
 */
using ModuBase;

namespace ModuHandleCard
{
    // 卡上的权益：Card_Bene
    public class BeneCardInfoMeta : BaseMeta
    {
        public string BeneNo { get; set; } = "";
        public string ValidTime { get; set; } = "";
    }
}
