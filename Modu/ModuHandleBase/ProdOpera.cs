/*
 * Reads products, categories and flavour groups from the server database opened in the
 * constructor. Every product lookup goes through GetProdData, which selects a fixed column list
 * and adds a PinYin column. As a result FindProdInfo, GetProdList, GetProdName and ExtendProdInfo
 * all see the same fields.
 */
using System.Linq;
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 商品资料：Dict_ProdInfo、Dict_ProdCate
    public class ProdOpera
    {
        private BaseDB m_DB;

        public ProdOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // Unit 列即单位 ProdUnit；PinYin 为名称各字的首字母
        private vmap GetProdData(DBWhere Where)
        {
            // Only these columns are read, sorted by ProdNo; GetProdList passes a null Where here
            // to get all products.
            vmap Data = m_DB.GetSqlTable("Dict_ProdInfo", "ProdNo,ProdName,CateNo,ExpDay,State,Price,Unit AS ProdUnit,ProdTast,IsWeigh", Where, "ProdNo");
            // Computed for each row from ProdName, one GetPinyin result per character, so it lines
            // up with the PinYin search column.
            foreach (smap Row in Data.each()) Row["PinYin"] = string.Concat(Row["ProdName"].Select(PinYin.GetPinyin));
            return Data;
        }

        public ProdMeta FindProdInfo(string ProdNo)
        {
            smap Info = GetProdData(new DBWhere("ProdNo", ProdNo)).GetTop();
            // Returns null rather than an empty product when no row matches.
            return Info == null ? null : new ProdMeta(Info);
        }

        public ProdList GetProdList()
        {
            return new ProdList(GetProdData(null));
        }

        public static smap GetProdSearchColumn()
        {
            return new smap("ProdNo", "商品编号", "ProdName", "商品名称", "PinYin", "拼音");
        }

        // 按 Kay 列的商品编号给每行加上商品列 Fields（逗号分隔）
        public void ExtendProdInfo(vmap Data, string Fields, string Kay)
        {
            // One query covers every key in the Kay column; SetValue then joins the product rows
            // back onto Data by Kay, after ProdNo is renamed to Kay.
            vmap Prod = GetProdData(new DBWhere("ProdNo", Data.Tovstring(Kay)));
            Data.SetValue(Kay, sys.separ(Fields, ','), Prod.ReplaceKay("ProdNo", Kay));
        }

        public smap GetCateMap()
        {
            return m_DB.GetSqlTable("Dict_ProdCate", "CateNo,CateName", null, "CateNo").Tosmap("CateNo", "CateName");
        }

        public BaseMetaList<ProdCateMeta> GetProdCate()
        {
            BaseMetaList<ProdCateMeta> List = new BaseMetaList<ProdCateMeta>();
            // Reads all category rows, ordered by CateNo.
            foreach (smap Row in m_DB.GetSqlTable("Dict_ProdCate", null, "CateNo").each()) List.Add(new ProdCateMeta(Row));
            return List;
        }

        public string GetProdName(string ProdNo)
        {
            ProdMeta Prod = FindProdInfo(ProdNo);
            // A missing product gives an empty name.
            return Prod == null ? "" : Prod.ProdName;
        }

        // 商品口味 ProdTast 为口味组编号（逗号分隔）：Dict_TastInfo、Dict_TastItem
        public BaseMetaList<ProdTastInfoMeta> GetProdTast(string ProdTast)
        {
            vstring TastNo = sys.separ(ProdTast, ',');
            // Items of all the listed groups are read in one query, ordered by group and PID, then
            // split per group in the loop below.
            vmap Item = m_DB.GetSqlTable("Dict_TastItem", new DBWhere("TastNo", TastNo), "TastNo,PID");
            BaseMetaList<ProdTastInfoMeta> List = new BaseMetaList<ProdTastInfoMeta>();
            foreach (smap Row in m_DB.GetSqlTable("Dict_TastInfo", new DBWhere("TastNo", TastNo), "TastNo").each())
            {
                ProdTastInfoMeta Info = new ProdTastInfoMeta();
                Info.SetValue(Row);
                Info.ItemList = new ProdTastItemList(Item.Where(s => s["TastNo"] == Row["TastNo"]));
                List.Add(Info);
            }
            return List;
        }
    }
}
