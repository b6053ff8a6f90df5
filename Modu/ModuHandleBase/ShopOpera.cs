/*
 * Reads shop, area and depot data from the server database taken from the connection in the
 * constructor, which ShopAreaInfo also shares. GetShopTreeData and GetShopSelect work as a pair:
 * the first builds tree nodes keyed by business or shop code, the second turns the codes checked
 * on that tree back into shop numbers. Single-value lookups return an empty string when no row
 * matches.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 门店与仓库（部门）：Dict_ShopInfo、Dict_ShopDep；区域：Dict_ShopArea
    public class ShopOpera
    {
        // 门店区域表
        public class ShopAreaInfo
        {
            private BaseDB m_DB;

            public ShopAreaInfo(BaseDB DB)
            {
                m_DB = DB;
            }

            public ShopAreaList GetList()
            {
                return new ShopAreaList(m_DB.GetSqlTable("Dict_ShopArea", null, "AreaNo"));
            }
        }

        // 选中的树节点展开成的门店
        public class ShopSelect
        {
            private vstring m_ShopList;

            public ShopSelect(vstring ShopList)
            {
                m_ShopList = ShopList;
            }

            public vstring GetShopList()
            {
                return m_ShopList;
            }
        }

        private BaseDB m_DB;
        public ShopAreaInfo AreaInfo;

        public ShopOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            AreaInfo = new ShopAreaInfo(m_DB);
        }

        public ShopList GetShopList()
        {
            return new ShopList(m_DB.GetSqlTable("Dict_ShopInfo", null, "ShopNo"));
        }

        // 没有为 null
        public ShopMeta GetShopInfo(string ShopNo)
        {
            return new ShopList(m_DB.GetSqlTable("Dict_ShopInfo", new DBWhere("ShopNo", ShopNo))).GetTop();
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

        // 门店不分类别（Dict_ShopInfo 无类别列），各范围都是全部门店
        public smap GetShopMap(ShopType Type)
        {
            return GetShopMap();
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

        // 门店的销售仓（首个仓库），没有为 ""
        public string FindSaleDepInfo(string ShopNo)
        {
            // Rows are ordered by DepNo, so the depot with the lowest code counts as the sale
            // depot; e.g. depots D02 and D01 give D01.
            smap Info = m_DB.GetSqlTable("Dict_ShopDep", "DepNo", new DBWhere("ShopNo", ShopNo), "DepNo").GetTop();
            return Info == null ? "" : Info["DepNo"];
        }

        // 按 Kay 列的门店编号给每行加上门店列 Fields（逗号分隔）
        public void ExtendShopInfo(vmap Data, string Fields, string Kay)
        {
            // Fetches only the shops whose numbers occur in the Kay column, selecting ShopNo plus
            // the requested fields; e.g. Fields "ShopName,AreaNo" selects ShopNo,ShopName,AreaNo.
            vmap Shop = m_DB.GetSqlTable("Dict_ShopInfo", "ShopNo," + Fields, new DBWhere("ShopNo", Data.Tovstring(Kay)), null);
            // Renames ShopNo to Kay in the fetched rows so SetValue can match them to Data rows on
            // that key and copy each listed field across.
            Data.SetValue(Kay, sys.separ(Fields, ','), Shop.ReplaceKay("ShopNo", Kay));
        }

        // 门店树的列
        public static smap GetShopTreeColumn()
        {
            return new smap("ShopName", "门店名称", "ShopNo", "门店编号");
        }

        // 门店树：业务为根（PareNo ""），门店挂在所属业务下
        public vmap GetShopTreeData(DBWhere Where)
        {
            vmap Shop = m_DB.GetSqlTable("Dict_ShopInfo", "ShopNo,ShopName,BusinNo", Where, "ShopNo");
            vmap Result = new vmap();
            foreach (smap Row in m_DB.GetSqlTable("Syem_BusinInfo", "BusinNo,BusinName", new DBWhere("BusinNo", Shop.Tovstring("BusinNo")), "BusinNo").each())
            {
                // Business rows are added first as roots with an empty PareNo, their code placed
                // in ShopNo so both node kinds share one key column.
                Result.Add(new smap("ShopNo", Row["BusinNo"], "PareNo", "", "ShopName", Row["BusinName"]));
            }
            foreach (smap Row in Shop.each()) Result.Add(new smap("ShopNo", Row["ShopNo"], "PareNo", Row["BusinNo"], "ShopName", Row["ShopName"]));
            return Result;
        }

        // 树上勾选的编号（业务或门店）展开为门店编号
        public ShopSelect GetShopSelect(vstring Kay)
        {
            // ShopNo IN Kay OR BusinNo IN Kay: a checked business expands to all its shops, a
            // checked shop matches itself, and a shop checked together with its business is still
            // returned once, because each shop row is read once.
            DBWhere OR = new DBWhere();
            OR.AddIn("ShopNo", Kay);
            OR.AddIn("BusinNo", Kay);
            DBWhere Where = new DBWhere();
            Where.AddOR(OR);
            return new ShopSelect(m_DB.GetSqlTable("Dict_ShopInfo", "ShopNo", Where, "ShopNo").Tovstring("ShopNo"));
        }
    }
}
