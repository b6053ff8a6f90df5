/*
 * Checks card input and card operations before they run. The static helpers classify a typed key
 * as a mobile number, a pay code or a card number, and hash and compare card passwords without any
 * database access. The instance checks read shop issue types through CardOpera and system or shop
 * parameters through SyemOpera, both built from the same connection. Each Verif method returns
 * true only when it leaves Err empty, and otherwise puts one message in Err.
 */
using System.Linq;
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandlePay;

namespace ModuHandleCard
{
    // 卡的校验：输入的种类、卡密码、发卡与充值
    public class CardVerif
    {
        private CardOpera m_CardOpera;
        private SyemOpera m_SyemOpera;

        public enum MsgType
        {
            Launch
        }

        public CardVerif(ConnectManag Connect)
        {
            m_CardOpera = new CardOpera(Connect);
            m_SyemOpera = new SyemOpera(Connect);
        }

        // 11 位 1 开头为手机号，18 位数字为会员支付码，其余为卡号
        public static CardSourceType GetSourceType(string CardKay)
        {
            // Any non-digit makes the key a card number. An empty string passes this test but then
            // matches neither length, so it also ends as NO.
            if (!CardKay.All(char.IsDigit)) return CardSourceType.NO;
            // Example: "1" followed by ten digits gives MOBILE, eleven digits starting with 2 give
            // NO, and any eighteen digits give CODE whatever the first digit is.
            if (CardKay.Length == 11 && CardKay[0] == '1') return CardSourceType.MOBILE;
            if (CardKay.Length == 18) return CardSourceType.CODE;
            return CardSourceType.NO;
        }

        // 空或 11 位 1 开头的数字
        public static bool VerifMobile(string Mobile)
        {
            return sys.IsNullOrEmpty(Mobile) || GetSourceType(Mobile) == CardSourceType.MOBILE;
        }

        // 卡密码与用户口令同样存 SHA-256
        public static string EncryptPass(string Pass)
        {
            return SignManag.GetHash(Pass);
        }

        public static bool VerifPass(string Pass, CardInfoMeta CardInfo)
        {
            return EncryptPass(Pass) == CardInfo.CardPass;
        }

        // 制好的卡：未发行，且卡种可在本店发行
        public bool VerifLaunch(CardInfoMeta CardInfo, string ShopNo, out string Err)
        {
            Err = "";
            // A card that is already issued is reported before the shop's issue types are checked.
            if (CardInfo.State != 0) Err = "卡号" + CardInfo.CardNo + "已经发行！";
            else if (!m_CardOpera.GetShopIssueType(ShopNo).find(CardInfo.CardType)) Err = "本店不能发行该类卡！";
            return Err == "";
        }

        // 发卡是否须短信验证（系统参数 CardLaunchMsg）
        public bool IsMsgVerif(CardInfoMeta CardInfo, MsgType Type)
        {
            return m_SyemOpera.GetConfigBool("CardLaunchMsg");
        }

        // 挂失、作废的卡不能充值（CardInfo 为空是正在发行的新卡），金额不低于门店参数 CardIncomeMin
        public bool VerifIncome(CardInfoMeta CardInfo, string ShopNo, double Amt, out string Err)
        {
            Err = "";
            // The minimum is read before any rule is tested. With a minimum of 50, an amount of 30
            // fails the minimum, while an amount of 0 fails the greater-than-zero rule first.
            double Least = m_SyemOpera.GetShopConfig(ShopNo, "CardIncomeMin").ToDouble();
            if (CardInfo != null && CardInfo.State > 1) Err = "卡" + CardInfo.CardNo + "已" + CardOpera.GetStateTypeMap()[CardInfo.State.ToStr()] + "！";
            else if (Amt <= 0) Err = "充值金额必须大于0！";
            else if (Amt < Least) Err = "充值金额不能低于" + Least.ToStr() + "元！";
            return Err == "";
        }

        // 付款合计等于充值金额，不能用卡付，方案限了付款方式的只能用这些
        public bool VerifIncomePay(CardIncomeMeta Income, PayList PayList, out string Err)
        {
            Err = "";
            vstring Limit = sys.separ(Income.LimitPay, ',');
            foreach (PayMeta Pay in PayList.each())
            {
                // A later failing payment overwrites an earlier message, so Err names the last
                // offending payment. An empty Limit accepts every method except card.
                if (Pay.PayNo == "1") Err = "充值不能用卡支付！";
                else if (Limit.size() > 0 && !Limit.find(Pay.PayNo)) Err = "该充值方案不能用" + Pay.PayName + "！";
            }
            // The total is compared only when every payment passed. For example, IncomeAmt 100
            // paid as 60 plus 30 fails here.
            if (Err == "" && !sys.IsEqual(PayList.GetSum(s => s.PayAmt), Income.IncomeAmt)) Err = "付款合计与充值金额不符！";
            return Err == "";
        }
    }
}
