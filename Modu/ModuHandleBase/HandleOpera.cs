using ModuBase;

namespace ModuHandleBase
{
    // 单据公共说明
    public static class HandleOpera
    {
        // 审核状态（AuditFlag）
        public static smap GetAuditStateMap()
        {
            return new smap("0", "未审核", "1", "已审核");
        }

        // 销售单类别（Buy_SaleMaster.ExchType）
        public static smap GetExchTypeMap()
        {
            return new smap("0", "销售", "1", "退货");
        }
    }
}
