using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 门店与仓库（部门）：Dict_ShopInfo、Dict_ShopDep
    public class ShopOpera
    {
        private BaseDB m_DB;

        public ShopOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public string GetShopName(string ShopNo)
        {
            smap Info = m_DB.GetSqlTable("Dict_ShopInfo", "ShopName", new DBWhere("ShopNo", ShopNo), null).GetTop();
            return Info == null ? "" : Info["ShopName"];
        }

        // 门店编号 → 名称
        public smap GetShopMap()
        {
            return m_DB.GetSqlTable("Dict_ShopInfo", "ShopNo,ShopName", null, "ShopNo").Tosmap("ShopNo", "ShopName");
        }

        // 仓库编号 → 名称
        public smap GetDepotMap()
        {
            return m_DB.GetSqlTable("Dict_ShopDep", "DepNo,DepName", null, "DepNo").Tosmap("DepNo", "DepName");
        }

        public smap GetShopDepMap(string ShopNo)
        {
            return m_DB.GetSqlTable("Dict_ShopDep", "DepNo,DepName", new DBWhere("ShopNo", ShopNo), "DepNo").Tosmap("DepNo", "DepName");
        }

        // 门店的销售仓库编号
        public string FindSaleDepInfo(string ShopNo)
        {
            DBWhere Where = new DBWhere("ShopNo", ShopNo);
            Where.Add("IsSale", "1");
            smap Info = m_DB.GetSqlTable("Dict_ShopDep", "DepNo", Where, "DepNo").GetTop();
            return Info == null ? "" : Info["DepNo"];
        }

        // 按 Kay 列的门店编号给每行加上门店列 Fields（逗号分隔）
        public void ExtendShopInfo(vmap Data, string Fields, string Kay)
        {
            vmap Shop = m_DB.GetSqlTable("Dict_ShopInfo", "ShopNo," + Fields, new DBWhere("ShopNo", Data.Tovstring(Kay)), null);
            vstring Field = sys.separ(Fields, ',');
            foreach (smap Row in Data.each())
            {
                smap Info = Shop.Where(s => s["ShopNo"] == Row[Kay]).GetTop() ?? new smap();
                foreach (string Item in Field) Row[Item] = Info[Item];
            }
        }
    }
}
