using System.Linq;
using ModuHandleBase;

namespace ModuHandleCard
{
    // 卡的校验：输入的种类、卡密码
    public class CardVerif
    {
        // 11 位 1 开头为手机号，18 位数字为会员支付码，其余为卡号
        public static CardSourceType GetSourceType(string CardKay)
        {
            if (!CardKay.All(char.IsDigit)) return CardSourceType.NO;
            if (CardKay.Length == 11 && CardKay[0] == '1') return CardSourceType.MOBILE;
            if (CardKay.Length == 18) return CardSourceType.CODE;
            return CardSourceType.NO;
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
    }
}
