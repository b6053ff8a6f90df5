/*
 * Supplies the code-to-text maps for audit, sale type and refund states, and queues a full rewrite
 * of one order's master and detail rows.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 单据公共：状态说明、整单重写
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

        // 退款状态（RefundState）
        public static smap GetRefundStateMap()
        {
            return new smap("0", "无须退款", "1", "部分退款", "2", "已退款");
        }

        // 整单重写：删去单据（SID 取自主表行）的主表、明细行再写入，明细行加上 SID
        public static void AddOrderSql(DBSql Sql, string Master, smap MasterData, string Detail, vmap DetailData)
        {
            // MasterData must hold SID; the same value keys both deletes and is added to the
            // detail rows.
            DBWhere Where = new DBWhere("SID", MasterData["SID"]);
            DetailData.AddExtend(new smap("SID", MasterData["SID"]));
            // Deletes come before inserts, so rewriting a saved order replaces its rows and does
            // not add a second copy.
            Sql.AddDel(Master, Where);
            Sql.AddDel(Detail, Where);
            Sql.AddInsert(Master, MasterData);
            Sql.AddInsert(Detail, DetailData);
        }
    }
}
