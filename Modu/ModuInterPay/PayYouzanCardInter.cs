/*
 * Looks up a stored-value card user by member code, and remedies card payments by trade number,
 * both through PayExtendOpera; each call sets m_Err for GetErr.
 */
using ModuBase;
using ModuData;

namespace ModuInterPay
{
    // 有赞储值卡：按会员码查卡与余额，补单
    public class PayYouzanCardInter
    {
        public class UserMeta : BaseMeta
        {
            public string UserID { get; set; } = "";
            public string CardNo { get; set; } = "";
            public string Mobile { get; set; } = "";
            public double Balance { get; set; }
        }

        private string m_Err = "";

        public PayYouzanCardInter(string ShopNo, ConnectManag Connect)
        {
        }

        public string GetErr()
        {
            return m_Err;
        }

        // 没有为 null（GetErr 为原因）
        public UserMeta QueryUserInfo(string Code)
        {
            smap Info = PayExtendOpera.Query("YouzanCard", Code, false, out m_Err);
            if (Info == null) return null;
            // UserID and CardNo start as the code and are set before SetValue, so any same-named
            // record fields it writes take precedence.
            UserMeta User = new UserMeta() { UserID = Code, CardNo = Code };
            User.SetValue(Info);
            return User;
        }

        public PayExtendStateMeta Remedy(string TradeNo)
        {
            bool Paid = PayExtendOpera.Query("YouzanCard", TradeNo, true, out m_Err) != null;
            // Reports Success rather than Complete when the used-payment lookup finds a record;
            // Err holds whatever m_Err the query left.
            return new PayExtendStateMeta() { State = Paid ? PayExtendState.Success : PayExtendState.Fail, Err = m_Err };
        }
    }
}
