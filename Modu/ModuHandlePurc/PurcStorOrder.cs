/*
 * Shared base for arrival and return documents, which live in the same master and detail tables
 * and are told apart by InType. The subclass fixes InType at construction. Listing queries filter
 * by it, and new masters take a TH or DH exchange-number prefix from it. Subclasses call
 * VerifState before writing, SaveStor to store the master with its lines, and ConfirmStor to mark
 * the document confirmed and change depot stock. Each write runs together with the caller's extra
 * statements in one SQL batch.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleOrder;

namespace ModuHandlePurc
{
    // 到货、退货单公共：Purc_StorMaster、Purc_StorDetail，InType 区分；确认时增减库存
    public abstract class PurcStorOrder : IOrderQuery
    {
        protected BaseDB m_DB;
        protected StoreOprea m_StoreOprea;
        private ProdOpera m_ProdOpera;
        private PurcStorType m_InType;

        protected PurcStorOrder(ConnectManag Connect, PurcStorType InType)
        {
            m_DB = Connect.GetServerDB();
            m_StoreOprea = new StoreOprea(Connect);
            m_ProdOpera = new ProdOpera(Connect);
            m_InType = InType;
        }

        public PurcStorMasterMeta NewMasterMeta()
        {
            // Only 采购退货 gets TH; every other type, 采购优惠 included, gets DH.
            string Head = m_InType == PurcStorType.采购退货 ? "TH" : "DH";
            return new PurcStorMasterMeta() { SID = sys.GetSID(), ExchNo = PurcOpera.NewExchNo(Head), InType = m_InType, OptTime = PurcOpera.GetTime() };
        }

        protected PurcStorMasterMeta ReadMaster(string SID)
        {
            // Yields null when no row has this SID, and VerifState treats that as an unsaved
            // document.
            return new PurcStorMasterList(m_DB.GetSqlTable("Purc_StorMaster", new DBWhere("SID", SID))).GetTop();
        }

        protected PurcStorDetailList ReadDetail(string SID)
        {
            return new PurcStorDetailList(QueryDetail(SID));
        }

        protected vmap QueryStor(DBWhere Where, string Order)
        {
            DBWhere Type = new DBWhere();
            Type.Add("InType", m_InType);
            // The caller's conditions are merged with this class's InType, so a query never
            // returns the other document type. A null Order sorts newest first.
            return m_DB.GetSqlTable("Purc_StorMaster", DBWhere.Merge(Where, Type), Order ?? "OptTime DESC");
        }

        public vmap QueryList(DBWhere Where)
        {
            return QueryStor(Where, null);
        }

        public vmap QueryDetail(string SID)
        {
            // Not filtered by InType, because the SID alone identifies the document. Rows come
            // back in PID order with ProdName and ProdUnit added by ProdNo.
            vmap Data = m_DB.GetSqlTable("Purc_StorDetail", new DBWhere("SID", SID), "PID");
            m_ProdOpera.ExtendProdInfo(Data, "ProdName,ProdUnit", "ProdNo");
            return Data;
        }

        // 确认了的单据不能再保存、确认；Saved 时单据须已保存
        protected bool VerifState(string SID, bool Saved, out string Err)
        {
            PurcStorMasterMeta Master = ReadMaster(SID);
            // A missing document is an error only when Saved is true, so a new document can pass
            // the save check.
            if (Master == null) Err = Saved ? "请先保存单据！" : "";
            else Err = Master.State == PurcOrderState.Confirm ? "该单已经确认,无法修改！" : "";
            return Err == "";
        }

        // 保存：单据金额为明细金额之和；Sql 为随同写入的语句
        protected bool SaveStor(PurcStorMasterMeta Master, PurcStorDetailList Detail, DBSql Sql)
        {
            // Any amount set by the caller is overwritten by the sum of the lines, so the header
            // always matches the detail.
            Master.Consume = Detail.GetSum(s => s.Amt);
            // Only the listed detail columns are written, so ProdName and other display fields
            // stay out of Purc_StorDetail.
            HandleOpera.AddOrderSql(Sql, "Purc_StorMaster", Master.GetValue(), "Purc_StorDetail", Detail.ToVmap().CutKay("PID,ProdNo,Price,Qty,Amt,TrackSID,Note"));
            // The caller's statements and the document writes run in this one call.
            return m_DB.ExecyteSQL(Sql, true);
        }

        // 确认：库存按 商品 → 数量 增减；Sql 为随同写入的语句
        protected bool ConfirmStor(PurcStorMasterMeta Master, map<string, double> ProdQty, DBSql Sql)
        {
            // Marks the document confirmed in the same batch as the stock change, so a repeated
            // confirm is stopped by VerifState.
            Sql.AddUp("Purc_StorMaster", new smap("State", PurcOrderState.Confirm), new DBWhere("SID", Master.SID));
            // Positive quantities add stock and negative ones take it away; the return subclass
            // passes negated quantities.
            Sql.Add(m_StoreOprea.GetStoreSql(Master.ShopNo, Master.DepNo, ProdQty));
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
