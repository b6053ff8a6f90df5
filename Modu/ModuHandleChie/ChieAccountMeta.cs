/*
 * A customer's outstanding arrears and prepaid balance.
 */
using ModuBase;

namespace ModuHandleChie
{
    // 客户账户：欠款与预存余额
    public class ChieAccountMeta : BaseMeta
    {
        public double ArrearSum { get; set; }
        public double Balance { get; set; }
    }
}
