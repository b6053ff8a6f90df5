/*
 * Purchase receipt asks for the business type, a supplier, a receiving warehouse under OutDepNo
 * (later moved to InDepNo), and an optional template.
 */
namespace ModuHandleMove
{
    // 采购入库
    public class ManageBuyIn : ManageBase
    {
        public ManageBuyIn() : base(MoveManageType.BuyIn)
        {
            AddField("HandType", "业务类型", MoveFieldType.Hand);
            AddField("SuppNo", "供应商", MoveFieldType.ShopSupp);
            AddField("OutDepNo", "入库仓库", MoveFieldType.InDep);
            AddField("ProdTempNo", "商品模板", MoveFieldType.ProdTemp);
        }
    }
}
