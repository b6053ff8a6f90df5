/*
 * Loads one custom report definition by SID from Report_CustomInfo.
 */
using ModuBase;
using ModuData;

namespace ModuHandleReport
{
    // 自定义报表的读取
    public class CustomOrder
    {
        private BaseDB m_DB;

        public CustomOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 不存在为 null
        public CustomInfoMeta GetCustomInfo(string SID)
        {
            smap Row = m_DB.GetSqlTable("Report_CustomInfo", new DBWhere("SID", SID)).GetTop();
            // A missing SID gives null rather than an empty record, so callers must check.
            if (Row == null) return null;
            CustomInfoMeta Info = new CustomInfoMeta();
            Info.SetValue(Row);
            return Info;
        }
    }
}
