/*
 * Reads and writes cost fill forms: a master row in Cost_FillMaster and detail rows in
 * Cost_FillDetail, joined by one SID. NewFillMaster starts a form from a plan, and VerifOrder
 * checks the header. SaveOrder checks each amount against its Cost_SubInfo limit, then runs the
 * SQL from GetOrderSql in a single ExecyteSQL call.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleOrder;

namespace ModuHandleAnaly
{
    // 费用填报单：Cost_FillMaster / Cost_FillDetail
    public class CostOrder : IOrderQuery
    {
        private BaseDB m_DB;

        public CostOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public vmap QueryList(DBWhere Where)
        {
            return m_DB.GetSqlTable("Cost_FillMaster", Where, "OptTime DESC");
        }

        public vmap QueryDetail(string SID)
        {
            return GetOrderDetail(SID).ToVmap();
        }

        // 没有该单返回 null
        public CostFillMasterMeta GetOrderInfo(string SID)
        {
            smap Info = m_DB.GetSqlTable("Cost_FillMaster", new DBWhere("SID", SID)).GetTop();
            if (Info == null) return null;
            CostFillMasterMeta Master = new CostFillMasterMeta();
            Master.SetValue(Info);
            return Master;
        }

        public CostFillDetailList GetOrderDetail(string SID)
        {
            CostFillDetailList List = new CostFillDetailList();
            // Rows are ordered by SubNo; an SID with no detail rows gives an empty list.
            List.AddRange(m_DB.GetSqlTable("Cost_FillDetail", new DBWhere("SID", SID), "SubNo"));
            return List;
        }

        // 新填报单：无须审核的方案直接为已审核
        public CostFillMasterMeta NewFillMaster(CostPlanInfoMeta Plan)
        {
            return new CostFillMasterMeta() { SID = sys.GetSID(), PlanNo = Plan.PlanNo, CollType = Plan.CollType, CostDate = sys.GetDay(), AuditFlag = Plan.AuditType ? 0 : 1 };
        }

        public bool VerifOrder(CostFillMasterMeta Master, out string Err)
        {
            Err = "";
            // Checks stop at the first failure, so Err holds one message. The shop is required
            // only for per-shop plans (Shop, which SelfShop equals); Total plans skip it.
            if (Master.CostDate == "") Err = "请选择费用日期！";
            else if (Master.CollType == CostPlanCollType.Shop && Master.ShopNo == "") Err = "请选择填报门店！";
            return Err == "";
        }

        // 金额须在项目的限制内
        private bool VerifDetail(CostFillDetailList Detail)
        {
            CostSubInfoList SubList = new CostSubInfoList();
            SubList.AddRange(m_DB.GetSqlTable("Cost_SubInfo", new DBWhere("SubNo", new vstring(Detail.ConvertAll(s => s.SubNo).ToArray()))));
            // Fails if any item breaks its limit. Range bounds are inclusive: with 100..500, an
            // amount of 600 fails. DefinitionData needs the amount to equal one comma-separated
            // value in LimitTemp: with "50,100", 80 fails. None passes, and so does a SubNo with
            // no Cost_SubInfo row, since only loaded items are tested.
            return !SubList.Exists(Sub =>
            {
                double Value = Detail.Find(s => s.SubNo == Sub.SubNo).SubValue;
                if (Sub.LimitTyep == CostSubLimitTyep.Range) return Value < Sub.LimitMin || Value > Sub.LimitMax;
                return Sub.LimitTyep == CostSubLimitTyep.DefinitionData && !sys.separ(Sub.LimitTemp, ',').Exists(s => sys.IsEqual(s.ToDouble(), Value));
            });
        }

        public bool SaveOrder(CostFillMasterMeta Master, CostFillDetailList Detail)
        {
            // Only the detail limits are checked here; VerifOrder is a separate call. A failed
            // limit returns false before any SQL runs.
            return VerifDetail(Detail) && m_DB.ExecyteSQL(GetOrderSql(Master, Detail), true);
        }

        // 整单重写；汇总方案的单不记门店
        public DBSql GetOrderSql(CostFillMasterMeta Master, CostFillDetailList Detail)
        {
            // Changes the passed Master in place: ShopNo is cleared for Total plans and OptTime is
            // set to now, before its values go into the SQL.
            if (Master.CollType == CostPlanCollType.Total) Master.ShopNo = "";
            Master.OptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            DBSql Sql = new DBSql();
            HandleOpera.AddOrderSql(Sql, "Cost_FillMaster", Master.GetValue(), "Cost_FillDetail", Detail.ToVmap());
            return Sql;
        }
    }
}
