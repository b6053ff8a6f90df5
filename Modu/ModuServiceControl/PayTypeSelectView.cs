/*
 * Multi-check picker over payment types whose State is 1.
 */
using ModuBase;
using ModuData;

namespace ModuServiceControl
{
    // 支付方式选择（在用的）
    public class PayTypeSelectView : CheckSelectView
    {
        private ConnectManag m_Connect;

        public PayTypeSelectView(ConnectManag Connect) : base("选择支付方式", new smap("PayNo", "编号", "PayName", "支付方式"))
        {
            m_Connect = Connect;
        }

        protected override vmap LoadData()
        {
            // Ordered by PayNo.
            return m_Connect.GetServerDB().GetSqlTable("Dict_PayType", "PayNo,PayName", new DBWhere("State", "1"), "PayNo");
        }
    }
}
