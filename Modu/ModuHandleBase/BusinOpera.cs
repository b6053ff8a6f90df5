/*
 * Reads a business's type from Syem_BusinInfo on the server database by BusinNo, and falls back to
 * BusinType.Corp when no row matches.
 */
using ModuBase;
using ModuBusin;
using ModuData;

namespace ModuHandleBase
{
    // 业务类型
    public static class BusinOpera
    {
        public static BusinType GetBusinType(string BusinNo)
        {
            smap Info = new ConnectManag().GetServerDB().GetSqlTable("Syem_BusinInfo", new DBWhere("BusinNo", BusinNo)).GetTop();
            return Info == null ? BusinType.Corp : (BusinType)Info["BusinType"].ToInt();
        }
    }
}
