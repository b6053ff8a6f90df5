/*
 * Requisition receipt asks for the business type, a receiving warehouse kept directly as InDepNo,
 * and an optional product template.
 */
namespace ModuHandleMove
{
    // 领用入库
    public class ManageReceiveIn : ManageBase
    {
        public ManageReceiveIn() : base(MoveManageType.ReceiveIn)
        {
            AddField("HandType", "业务类型", MoveFieldType.Hand);
            AddField("InDepNo", "入库仓库", MoveFieldType.InDep);
            AddField("ProdTempNo", "商品模板", MoveFieldType.ProdTemp);
        }
    }
}
