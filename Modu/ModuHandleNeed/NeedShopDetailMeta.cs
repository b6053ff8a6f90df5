/*
 * Requisition detail line filled from a query row by SetValue at construction; GetOrderDetail
 * builds one per Need_ShopDetail row.
 */
using ModuBase;

namespace ModuHandleNeed
{
    // 要货明细（Need_ShopDetail）：AuditQty 审核数
    public class NeedShopDetailMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public double Price { get; set; }
        public double AuditQty { get; set; }

        public NeedShopDetailMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
