/*
 * Reads suppliers, their categories and the products they supply. Only active suppliers (Disable =
 * 0) feed the shop list, the category tree, the per-product supplier lists and the
 * default-supplier filling. SuppInfo covers every supplier, disabled ones included.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandlePurc
{
    // 供应商：Purc_SuppCate、Purc_SuppInfo、Purc_SuppProd
    public class PurcSuppOpera
    {
        private BaseDB m_DB;

        public TableInfo<PurcSuppMeta> SuppInfo;     //全部供应商（含停用）

        public PurcSuppOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            SuppInfo = new TableInfo<PurcSuppMeta>(m_DB, "Purc_SuppInfo", "SuppNo", "SuppName");
        }

        public smap GetSuppSearchColumn()
        {
            return new smap("SuppNo", "供应商编号", "SuppName", "供应商名称", "Price", "进货价");
        }

        public smap GetSuppTreeColumn()
        {
            return new smap("SuppName", "供应商名称", "SuppNo", "供应商编号");
        }

        // 供应商树：类别节点（键为 "#" + 类别编号）下挂该类供应商；键列 SuppNo，上级列 PareNo
        public vmap GetSuppTreeData(string ShopNo)
        {
            vmap Tree = new vmap();
            foreach (smap Row in m_DB.GetSqlTable("Purc_SuppCate", null, "CateNo").each())
            {
                // Category keys get a "#" prefix so they cannot clash with supplier numbers in the
                // same SuppNo column: category 01 under 00 becomes #01 with parent #00.
                Tree.Add(new smap("SuppNo", "#" + Row["CateNo"], "PareNo", Row["PareNo"] == "" ? "" : "#" + Row["PareNo"], "SuppName", Row["CateName"]));
            }
            foreach (PurcSuppMeta Item in GetSuppList(ShopNo).each())
            {
                // A supplier without a category becomes a root node.
                Tree.Add(new smap("SuppNo", Item.SuppNo, "PareNo", Item.CateNo == "" ? "" : "#" + Item.CateNo, "SuppName", Item.SuppName));
            }
            return Tree;
        }

        // 在用的供应商；ShopNo 非空时只取门店范围（ShopInfo，空为全部门店）含该店的
        public PurcSuppList GetSuppList(string ShopNo)
        {
            PurcSuppList List = new PurcSuppList(m_DB.GetSqlTable("Purc_SuppInfo", new DBWhere("Disable", "0"), "SuppNo"));
            // A supplier qualifies when no shop is given, when it has no shop limit, or when its
            // ShopInfo lists the shop: ShopInfo "S1,S2" matches S2 but not S3.
            return List.Where<PurcSuppList>(s => ShopNo == "" || s.ShopInfo == "" || sys.separ(s.ShopInfo, ',').find(ShopNo));
        }

        // 供应该商品的在用供应商，Price 为其进货价
        public PurcSuppList GetProdSuppList(string ProdNo)
        {
            return GetProdSuppList(new vstring(ProdNo));
        }

        public PurcSuppList GetProdSuppList(vstring ProdNo)
        {
            // One query fetches the supply rows for all the given products.
            vmap Prod = m_DB.GetSqlTable("Purc_SuppProd", new DBWhere("ProdNo", ProdNo), "SuppNo");
            // Keeps the active suppliers that supply any of the products, ignoring shop limits.
            PurcSuppList List = GetSuppList("").Where<PurcSuppList>(s => Prod.Where(p => p["SuppNo"] == s.SuppNo).size() > 0);
            // The price comes from the first supply row found for that supplier, whichever of the
            // given products that row belongs to.
            List.ForEach(s => s.Price = Prod.Where(p => p["SuppNo"] == s.SuppNo).GetTop()["Price"].ToDouble());
            return List;
        }

        public double GetProdSuppPrice(string ProdNo, string SuppNo)
        {
            DBWhere Where = new DBWhere("ProdNo", ProdNo);
            Where.Add("SuppNo", SuppNo);
            smap Info = m_DB.GetSqlTable("Purc_SuppProd", "Price", Where, null).GetTop();
            // Returns 0 when the supplier has no row for the product.
            return Info == null ? 0 : Info["Price"].ToDouble();
        }

        public PurcSuppProdList GetSuppProdList(string SuppNo)
        {
            return new PurcSuppProdList(m_DB.GetSqlTable("Purc_SuppProd", new DBWhere("SuppNo", SuppNo), "ProdNo"));
        }

        // 未设供应商的行设上：默认供应商（可为逗号分隔的多个）中供应该商品的，否则该商品的首个供应商
        public void ExtendSuppInfo<T>(BaseMetaList<T> List, string Kay, string DefaultSuppNo) where T : BaseMeta
        {
            // The order of the default supplier numbers sets the preference.
            vstring Default = sys.separ(DefaultSuppNo, ',');
            vstring Use = GetSuppList("").Tovstring(s => s.SuppNo);
            // Fetches, once and before the loop, the supply rows for every product in the list,
            // keeping only active suppliers.
            vmap Prod = m_DB.GetSqlTable("Purc_SuppProd", new DBWhere("ProdNo", List.ToVmap().Tovstring(Kay)), "SuppNo").Where(s => Use.find(s["SuppNo"]));
            foreach (T Item in List.each())
            {
                smap Info = Item.GetValue();
                // Rows that already have a supplier are left as they are.
                if (Info["SuppNo"] != "") continue;
                vstring Supp = Prod.Where(s => s["ProdNo"] == Info[Kay]).Tovstring("SuppNo");
                // Pick keeps the Default order. With defaults "B,A" and suppliers A and B for the
                // product, B is chosen. If no default supplies the product, its first supplier by
                // SuppNo is used.
                vstring Pick = Default.Where(s => Supp.find(s));
                Item.SetValue(new smap("SuppNo", Pick.size() > 0 ? Pick.GetTop() : Supp.GetTop()));
            }
        }
    }
}
