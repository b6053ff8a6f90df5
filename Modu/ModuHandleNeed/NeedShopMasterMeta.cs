/*
 * Master row of a shop requisition, filled from a query row by SetValue. With no parameterless
 * constructor, every instance is built from data, as NeedShopMasterList does. AuditSum and MakeSum
 * are held as doubles, and the times as strings.
 */
using ModuBase;

namespace ModuHandleNeed
{
    // 门店要货单（Need_ShopMaster）：ShopNo 要货门店，NeedShop 受理（采购）门店
    public class NeedShopMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string NeedNo { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string NeedShop { get; set; } = "";
        public string BatchNo { get; set; } = "";
        public string NeedTime { get; set; } = "";
        public string AuditTime { get; set; } = "";
        public double AuditSum { get; set; }
        public double MakeSum { get; set; }

        public NeedShopMasterMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
