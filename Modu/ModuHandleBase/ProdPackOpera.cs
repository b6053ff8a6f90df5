/*
 * Reads set-meal packages and their members from the server database, and uses ProdOpera to check
 * the members' product data.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 商品套餐：Dict_ProdPack（ShopInfo 门店，空为全部）、成员 Dict_ProdPackItem
    public class ProdPackOpera
    {
        private BaseDB m_DB;
        private ProdOpera m_ProdOpera;

        public ProdPackOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ProdOpera = new ProdOpera(Connect);
        }

        public PackInfoList GetPackList(string ShopNo)
        {
            vmap Data = m_DB.GetSqlTable("Dict_ProdPack", null, "PackNo");
            // All packages are read and then filtered in memory: an empty ShopInfo keeps the row,
            // otherwise its comma list must contain ShopNo. For example, ShopInfo "S1,S2" keeps
            // the package for S2 but not for S3.
            return new PackInfoList(Data.Where(s => s["ShopInfo"] == "" || sys.separ(s["ShopInfo"], ',').find(ShopNo)));
        }

        public PackProdList GetPackProdList(string PackNo)
        {
            // Members come back ordered by PID, so rows of one group sit next to each other.
            return new PackProdList(m_DB.GetSqlTable("Dict_ProdPackItem", new DBWhere("PackNo", PackNo), "PID"));
        }

        // 有成员商品带口味
        public bool IsExistTast(PackProdList ProdList)
        {
            foreach (PackProdMeta Item in ProdList.each())
            {
                // One product lookup per member; members whose product is not found are ignored.
                ProdMeta Prod = m_ProdOpera.FindProdInfo(Item.ProdNo);
                if (Prod != null && Prod.ProdTast != "") return true;
            }
            return false;
        }

        // 没有为 null
        public PackInfoMeta FindPackInfo(string PackNo)
        {
            smap Info = m_DB.GetSqlTable("Dict_ProdPack", new DBWhere("PackNo", PackNo)).GetTop();
            if (Info == null) return null;
            PackInfoMeta Meta = new PackInfoMeta();
            Meta.SetValue(Info);
            return Meta;
        }
    }
}
