using ModuBase;

namespace ModuHandleBI
{
    // 分析报表类别 Analy_DesignCate
    public class DesignCateTable
    {
        private BaseDB m_DB;

        public DesignCateTable(BaseDB DB)
        {
            m_DB = DB;
        }

        public smap GetMap()
        {
            return m_DB.GetSqlTable("Analy_DesignCate", "CateNo,CateName", null, "CateNo").Tosmap("CateNo", "CateName");
        }
    }
}
