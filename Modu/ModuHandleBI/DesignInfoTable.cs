/*
 * Lists the report definitions of one category, reading only the five list columns rather than
 * DesignData, ordered by Sort and then DesignName.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 分析报表定义 Analy_DesignInfo 的列表（不含 DesignData）
    public class DesignInfoTable
    {
        private BaseDB m_DB;

        public DesignInfoTable(BaseDB DB)
        {
            m_DB = DB;
        }

        public BaseMetaList<DesignInfoMeta> GetList(string CateNo)
        {
            BaseMetaList<DesignInfoMeta> Result = new BaseMetaList<DesignInfoMeta>();
            Result.AddRange(m_DB.GetSqlTable("Analy_DesignInfo", "SID,CateNo,DesignName,DesignType,Sort", new DBWhere("CateNo", CateNo), "Sort,DesignName"));
            return Result;
        }
    }
}
