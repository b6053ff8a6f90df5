/*
 * Transfer-in asks for the business type, the dispatch order being received, and a warehouse
 * stored under OutDepNo.
 */
namespace ModuHandleMove
{
    // 调拨入库：收他店配送给本店的单据
    public class ManageAllotIn : ManageBase
    {
        public ManageAllotIn() : base(MoveManageType.AllotIn)
        {
            AddField("HandType", "业务类型", MoveFieldType.Hand);
            AddField("RelateSID", "配送单", MoveFieldType.RelateSID);
            // GetNewMaster sees no InShopNo or InDepNo here, so it moves this warehouse into
            // InDepNo and clears OutDepNo.
            AddField("OutDepNo", "入库仓库", MoveFieldType.InDep);
        }
    }
}
