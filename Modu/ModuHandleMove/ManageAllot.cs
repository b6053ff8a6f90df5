/*
 * Gives the dispatch and transfer-out types one shared parameter list. The move type is passed
 * through, so the master keeps whichever of the two was asked for.
 */
namespace ModuHandleMove
{
    // 配送、调拨出库：本店仓库出库到所选门店的仓库
    public class ManageAllot : ManageBase
    {
        public ManageAllot(MoveManageType MoveType) : base(MoveType)
        {
            AddField("HandType", "业务类型", MoveFieldType.Hand);
            AddField("OutShopNo", "出库门店", MoveFieldType.OutDep);
            // The field type says how the value is picked, not which column it fills: OutDep is
            // the fixed own shop, and InDep is the warehouse list tied to the business type.
            AddField("OutDepNo", "出库仓库", MoveFieldType.InDep);
            AddField("InShopNo", "入库门店", MoveFieldType.OutShop);
            AddField("InDepNo", "入库仓库", MoveFieldType.InShop);
            AddField("ProdTempNo", "商品模板", MoveFieldType.ProdTemp);
        }
    }
}
