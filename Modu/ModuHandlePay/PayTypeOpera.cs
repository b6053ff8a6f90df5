/*
 * Reads payment types from Dict_PayType and sorts pay numbers by pattern. Instance methods query
 * the server database. The static helpers need no connection and only inspect the PayNo string, so
 * code and interface payments are recognized without a table row.
 */
using ModuBase;
using ModuData;

namespace ModuHandlePay
{
    // 付款方式：Dict_PayType（State=1 在用）；0 现金 1 卡 2 券，99xx 扫码，97xx/98xx 第三方接口
    public class PayTypeOpera
    {
        private BaseDB m_DB;

        public PayTypeOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public PayTypeList GetPayTypeList()
        {
            PayTypeList List = new PayTypeList();
            // Only types in use (State 1), ordered by PayNo.
            List.AddRange(m_DB.GetSqlTable("Dict_PayType", new DBWhere("State", "1"), "PayNo"));
            return List;
        }

        // 付款方式在用（门店、交易类型不另限）
        public bool VerifPayType(string PayNo, string ShopNo, ModuHandleBase.ExchType Type)
        {
            // ShopNo and Type do not narrow the check; a missing row gives false.
            smap Info = m_DB.GetSqlTable("Dict_PayType", "State", new DBWhere("PayNo", PayNo), null).GetTop();
            return Info != null && Info["State"] == "1";
        }

        public string GetPayTypeName(string PayNo)
        {
            PayTypeMeta Info = GetPayTypeInfo(PayNo);
            return Info == null ? "" : Info.PayName;
        }

        // 没有为 null
        public PayTypeMeta GetPayTypeInfo(string PayNo)
        {
            // Reads every column of the row; the State of the type is not checked here.
            smap Info = m_DB.GetSqlTable("Dict_PayType", new DBWhere("PayNo", PayNo)).GetTop();
            return Info == null ? null : new PayTypeMeta(Info);
        }

        public static bool IsPayCode(string PayNo)
        {
            // "9901" passes; "990", "99012" and "0" do not.
            return PayNo != null && PayNo.Length == 4 && PayNo.StartsWith("99");
        }

        public static bool IsPayInter(string PayNo)
        {
            // The four extend numbers all start with 98, so IsPayInter is true for them as well.
            return PayNo != null && PayNo.Length == 4 && (PayNo.StartsWith("98") || PayNo.StartsWith("97"));
        }

        // 录入券码、卡号的第三方支付（PayExtendView）
        public static bool IsPayExtend(string PayNo)
        {
            return sys.IsIn(PayNo, "9805", "9815", "9819", "9824");
        }

        public static PayTypeMeta GetCashPayType()
        {
            // Cash is built in code rather than read from the table, with LimitAmt 0 (no limit),
            // no mutex types, and IsSurplus false.
            return new PayTypeMeta() { PayNo = "0", PayName = "现金", IsQuick = true, PayMode = PayModeType.Cash };
        }
    }
}
