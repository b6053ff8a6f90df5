/*
 * Stock-take asks for the business type, an open stock-take order, and the counted warehouse,
 * which is kept directly as InDepNo.
 */
namespace ModuHandleMove
{
    // 盘点
    public class ManageCurrStore : ManageBase
    {
        public ManageCurrStore() : base(MoveManageType.CurrStore)
        {
            AddField("HandType", "业务类型", MoveFieldType.Hand);
            AddField("InvenNo", "盘点单", MoveFieldType.Inven);
            AddField("InDepNo", "盘点仓库", MoveFieldType.InDep);
        }
    }
}
