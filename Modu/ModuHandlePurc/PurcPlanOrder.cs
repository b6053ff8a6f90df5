/*
 * Manages purchase plans. New plans get a JH number, and saving rewrites sources and lines in one
 * batch. Detail queries add product names and units. Auditing marks the plan and creates one
 * purchase order per supplier with its lines, all in a single batch.
 */
using ModuBase;
using ModuData;
using ModuHandleAudit;
using ModuHandleBase;
using ModuHandleOrder;

namespace ModuHandlePurc
{
    // 采购计划：Purc_PlanMaster、Purc_PlanSource、Purc_PlanDetail；审核后按供应商生成采购订单
    public class PurcPlanOrder : IOrderQuery, IOrderAudit
    {
        private BaseDB m_DB;
        private ProdOpera m_ProdOpera;

        public PurcPlanOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ProdOpera = new ProdOpera(Connect);
        }

        public PurcPlanMasterMeta NewMasterMeta()
        {
            // PurcTime is the current day and OptTime the full time.
            return new PurcPlanMasterMeta() { SID = sys.GetSID(), PurcNo = PurcOpera.NewExchNo("JH"), PurcTime = sys.GetDay(), OptTime = PurcOpera.GetTime() };
        }

        public PurcPlanMasterMeta GetOrderInfo(string SID)
        {
            smap Info = m_DB.GetSqlTable("Purc_PlanMaster", new DBWhere("SID", SID)).GetTop();
            return Info == null ? null : new PurcPlanMasterMeta(Info);
        }

        public TList GetOrderDetail<TList>(string SID) where TList : BaseMetaList<PurcPlanDetailMeta>, new()
        {
            TList List = new TList();
            foreach (smap Row in QueryDetail(SID).each()) List.Add(new PurcPlanDetailMeta(Row));
            return List;
        }

        public PurcPlanSourceList GetSourceList(string SID)
        {
            PurcPlanSourceList List = new PurcPlanSourceList();
            foreach (smap Row in m_DB.GetSqlTable("Purc_PlanSource", new DBWhere("SID", SID)).each()) List.Add(new PurcPlanSourceMeta(Row));
            return List;
        }

        public bool SaveOrder(PurcPlanMasterMeta Master, PurcPlanSourceList Source, PurcPlanDetailList Detail)
        {
            // The total is recomputed from the lines' PurcAmt on each save.
            Master.PurcSum = Detail.GetSum(s => s.PurcAmt);
            vmap SourceData = Source.ToVmap();
            // Every source row gets the plan SID, and old sources are deleted first so the saved
            // set replaces them.
            SourceData.AddExtend(new smap("SID", Master.SID));
            DBSql Sql = new DBSql();
            Sql.AddDel("Purc_PlanSource", new DBWhere("SID", Master.SID));
            Sql.AddInsert("Purc_PlanSource", SourceData);
            // Only stored columns are kept; the names added by QueryDetail are dropped.
            HandleOpera.AddOrderSql(Sql, "Purc_PlanMaster", Master.GetValue(), "Purc_PlanDetail", Detail.ToVmap().CutKay("ProdNo,SuppNo,Price,NeedQty,ManuaQty,PurcQty,PurcAmt"));
            return m_DB.ExecyteSQL(Sql, true);
        }

        public vmap QueryList(DBWhere Where)
        {
            return m_DB.GetSqlTable("Purc_PlanMaster", Where, "OptTime DESC");
        }

        public vmap QueryDetail(string SID)
        {
            // Lines come sorted by product, with name and unit taken from product data.
            vmap Data = m_DB.GetSqlTable("Purc_PlanDetail", new DBWhere("SID", SID), "ProdNo");
            m_ProdOpera.ExtendProdInfo(Data, "ProdName,ProdUnit", "ProdNo");
            return Data;
        }

        // 审核：每个供应商一张采购订单（单号为计划单号-序号）
        public bool AuditOrder(string SID, out string Err)
        {
            Err = "";
            PurcPlanMasterMeta Master = GetOrderInfo(SID);
            // A missing or already audited plan stops here, before any change is made.
            if (Master == null) Err = "单据不存在！";
            else if (Master.AuditFlag == AuditState.Audited) Err = "该单已经审核！";
            if (Err != "") return false;

            PurcPlanDetailList Detail = GetOrderDetail<PurcPlanDetailList>(SID);
            DBSql Sql = new DBSql();
            Sql.AddUp("Purc_PlanMaster", new smap("AuditFlag", AuditState.Audited, "AuditTime", PurcOpera.GetTime()), new DBWhere("SID", SID));
            // Suppliers are numbered in the order Distinct returns them: with suppliers A and B,
            // plan number P yields orders P-1 and P-2.
            vstring SuppList = Detail.Distinct(s => s.SuppNo);
            for (int i = 0; i < SuppList.size(); i++)
            {
                PurcPlanDetailList Item = Detail.Where<PurcPlanDetailList>(s => s.SuppNo == SuppList[i]);
                string OrderSID = sys.GetSID();
                // The order total is the sum of that supplier's line amounts.
                Sql.AddInsert("Purc_OrderMaster", new smap("SID", OrderSID, "PurcNo", Master.PurcNo + "-" + (i + 1), "ShopNo", Master.ShopNo, "SuppNo", SuppList[i],
                                                           "PlanSID", SID, "PurcSum", Item.GetSum(s => s.PurcAmt), "OptTime", PurcOpera.GetTime()));
                vmap Data = Item.ToVmap().CutKay("ProdNo,Price,PurcQty,PurcAmt");
                // PID is the line's position within its order, starting from 0.
                for (int n = 0; n < Data.size(); n++) Data[n].Add(new smap("SID", OrderSID, "PID", n));
                Sql.AddInsert("Purc_OrderDetail", Data);
            }
            // The flag change and every order go in one batch; if it fails, Err is set and false
            // is returned.
            if (!m_DB.ExecyteSQL(Sql, true)) Err = "审核失败！";
            return Err == "";
        }
    }
}
