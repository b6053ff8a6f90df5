/*
 * Header of one takeaway order: platform, status, after-sale kind and state, and user finish time,
 * filled from its row.
 */
using ModuBase;

namespace ModuInterTake
{
    // 外卖单：Take_OrderMaster（平台写入的单据）
    public class BuyTakeMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public BuyTakeType TakeType { get; set; }
        public BuyTakeAfterType AfterType { get; set; }
        public BuyTakeState State { get; set; }
        public BuyTakeAfterState AfterState { get; set; }
        public string UserFinTime { get; set; } = "";
    }
}
