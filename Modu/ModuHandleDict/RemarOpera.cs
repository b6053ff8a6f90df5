/*
 * Reads the common remark texts of one type, sorted alphabetically.
 */
using ModuBase;
using ModuData;

namespace ModuHandleDict
{
    // 常用备注：Dict_RemarInfo
    public class RemarOpera
    {
        private BaseDB m_DB;

        public RemarOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public vstring GetRemarList(RemarType Type)
        {
            // The enum value is stored as its integer.
            return m_DB.GetSqlTable("Dict_RemarInfo", "Remark", new DBWhere("RemarType", sys._i(Type)), "Remark").Tovstring("Remark");
        }
    }
}
