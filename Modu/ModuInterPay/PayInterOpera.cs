/*
 * Loads a payment interface's settings from the server database as a key-to-value map.
 */
using ModuBase;
using ModuData;

namespace ModuInterPay
{
    // 支付平台的接口参数：Pay_InterParam（InterNo 接口即付款方式编号，ParamKay 如 AppKey、AppSecret）
    public class PayInterOpera
    {
        private BaseDB m_DB;

        public PayInterOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public smap GetInterParam(string InterNo)
        {
            // Each Pay_InterParam row of that interface becomes one ParamKay to ParamValue entry.
            return m_DB.GetSqlTable("Pay_InterParam", new DBWhere("InterNo", InterNo)).Tosmap("ParamKay", "ParamValue");
        }
    }
}
