/*
 * Reads and saves supplier quotes. Masters are looked up by SID or by plan, and details are read
 * sorted by product and extended with name and unit. Saving writes master and detail in one batch.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandlePurc
{
    // 询价单：Purc_InquiryMaster、Purc_InquiryDetail（计划 PlanSID 下各供应商的报价）
    public class PurcInquiryOrder
    {
        private BaseDB m_DB;
        private ProdOpera m_ProdOpera;

        public PurcInquiryOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ProdOpera = new ProdOpera(Connect);
        }

        public PurcInquiryMasterMeta NewMasterMeta()
        {
            // New quotes get a fresh SID and the current time; nothing is written until SaveOrder.
            return new PurcInquiryMasterMeta() { SID = sys.GetSID(), OptTime = PurcOpera.GetTime() };
        }

        public PurcInquiryMasterMeta GetOrderInfo(string SID)
        {
            return QueryInquiryList(new DBWhere("SID", SID)).GetTop();
        }

        public BaseMetaList<PurcInquiryDetailMeta> GetOrderDetail(string SID)
        {
            vmap Data = m_DB.GetSqlTable("Purc_InquiryDetail", new DBWhere("SID", SID), "ProdNo");
            m_ProdOpera.ExtendProdInfo(Data, "ProdName,ProdUnit", "ProdNo");
            return new PurcInquiryDetailList(Data);
        }

        public PurcInquiryMasterList QueryInquiryList(string PlanSID)
        {
            return QueryInquiryList(new DBWhere("PlanSID", PlanSID));
        }

        /// <summary>
        /// Results are ordered by OptTime, so the quotes of a plan list oldest first.
        /// </summary>
        private PurcInquiryMasterList QueryInquiryList(DBWhere Where)
        {
            return new PurcInquiryMasterList(m_DB.GetSqlTable("Purc_InquiryMaster", Where, "OptTime"));
        }

        public bool SaveOrder(PurcInquiryMasterMeta Master, PurcInquiryDetailList Detail)
        {
            DBSql Sql = new DBSql();
            // CutKay keeps only the stored columns, dropping the added name and unit.
            HandleOpera.AddOrderSql(Sql, "Purc_InquiryMaster", Master.GetValue(), "Purc_InquiryDetail", Detail.ToVmap().CutKay("ProdNo,Price,PurcQty,NewPrice,MinNum"));
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
