using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 商品套餐：Dict_ProdPack
    public class ProdPackOpera
    {
        private BaseDB m_DB;

        public ProdPackOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 没有为 null
        public ProdPackMeta FindPackInfo(string PackNo)
        {
            smap Info = m_DB.GetSqlTable("Dict_ProdPack", new DBWhere("PackNo", PackNo)).GetTop();
            if (Info == null) return null;
            ProdPackMeta Meta = new ProdPackMeta();
            Meta.SetValue(Info);
            return Meta;
        }
    }
}
