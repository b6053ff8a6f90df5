/*
 * Returns the lowercase first pinyin letter of a character by looking up its two-byte GB2312 code
 * in an ascending boundary table. Characters below 128 are simply lowercased.
 */
using System.Text;

namespace ModuBase
{
    // 汉字拼音首字母（GB2312 一级汉字区间）
    public static class PinYin
    {
        private static readonly int[] m_Area = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string m_Letter = "abcdefghjklmnopqrstwxyz";

        public static string GetPinyin(char Value)
        {
            if (Value < 128) return char.ToLower(Value).ToString();
            byte[] Code = Encoding.GetEncoding("GB2312").GetBytes(Value.ToString());
            if (Code.Length < 2) return "";
            int Number = Code[0] * 256 + Code[1];
            for (int i = m_Letter.Length - 1; i >= 0; i--)
            {
                // Scans from the highest boundary down and takes the letter at the first boundary
                // not above Number. The last m_Area entry serves only as the upper limit, and
                // codes past it or below the first boundary return "".
                if (Number >= m_Area[i]) return Number < m_Area[m_Area.Length - 1] ? m_Letter[i].ToString() : "";
            }
            return "";
        }
    }
}
