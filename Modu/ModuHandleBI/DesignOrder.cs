/*
 * Loads and saves whole report definitions in Analy_DesignInfo, with the conditions and data sets
 * serialized into the DesignData column by DesignSerialize.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBI
{
    // 分析报表定义的读写：Analy_DesignInfo
    public class DesignOrder
    {
        private BaseDB m_DB;

        public DesignOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 不存在为 null
        public DesignInfoMeta GetDesignInfo(string SID)
        {
            smap Row = m_DB.GetSqlTable("Analy_DesignInfo", new DBWhere("SID", SID)).GetTop();
            if (Row == null) return null;
            // Deserializes first and then calls SetValue from the row, so the row's column values
            // override anything in DesignData.
            DesignInfoMeta Info = DesignSerialize.Deserialize(Row["DesignData"]);
            Info.SetValue(Row);
            return Info;
        }

        public bool SaveDesignInfo(DesignInfoMeta Info)
        {
            DBSql Sql = new DBSql();
            // Deletes and then inserts by SID in one ExecyteSQL call, so saving replaces the whole
            // row and also works for a new SID.
            Sql.AddDel("Analy_DesignInfo", new DBWhere("SID", Info.SID));
            Sql.AddInsert("Analy_DesignInfo", new smap("SID", Info.SID, "CateNo", Info.CateNo, "DesignName", Info.DesignName,
                "DesignType", Info.DesignType, "Sort", Info.Sort, "DesignData", DesignSerialize.Serialize(Info)));
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
