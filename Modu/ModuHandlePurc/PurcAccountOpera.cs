/*
 * Computes what is owed to a supplier from confirmed stock documents.
 */
using ModuBase;
using ModuData;

namespace ModuHandlePurc
{
    // 供应商应付款：确认的入库、优惠单未付部分（付款单核销的只是这些单，退货不抵应付）
    public class PurcAccountOpera
    {
        private BaseDB m_DB;

        public PurcAccountOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public PurcAccountMeta GetAccount(string SuppNo)
        {
            // Sums Consume minus PaySum over this supplier's confirmed documents, skipping 采购退货
            // ones; a confirmed 500.00 entry with 200.00 paid adds 300.00.
            smap Info = m_DB.GetSqlQuery("SELECT SUM(Consume - PaySum) AS ArrearSum FROM Purc_StorMaster WHERE SuppNo = @SuppNo AND State = @State AND InType <> @Return",
                                         new smap("SuppNo", SuppNo, "Return", PurcStorType.采购退货, "State", PurcOrderState.Confirm)).GetTop();
            return new PurcAccountMeta() { SuppNo = SuppNo, ArrearSum = Info["ArrearSum"].ToDouble() };
        }
    }
}
