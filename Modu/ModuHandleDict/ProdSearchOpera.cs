/*
 * Finds on-sale products for the till. Every lookup goes through GetProdData, which reads
 * Dict_ProdInfo with State 1, uses the configured price column as Price, adds a pinyin string per
 * product, and returns rows sorted by ProdNo. Exact lookups match ProdNo or BarCode in the query.
 * Fuzzy searches load all on-sale products and filter them in memory. Scale-barcode and trace-code
 * lookups extract a product number first and then reuse the exact lookup.
 */
using System.Linq;
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleDict
{
    // 前台商品查找：Dict_ProdInfo（在售 State=1）、Dict_ProdCate；PriceField 为售价列（空为 Price）
    public class ProdSearchOpera
    {
        private BaseDB m_DB;
        private string m_ShopNo;
        /// <summary>
        /// Holds the column name read as the sale price. An empty value means the Price column.
        /// </summary>
        private string m_PriceField;
        private SyemOpera m_SyemOpera;

        public ProdSearchOpera(ConnectManag Connect, string ShopNo, string PriceField)
        {
            m_DB = Connect.GetServerDB();
            m_ShopNo = ShopNo;
            m_PriceField = PriceField;
            m_SyemOpera = new SyemOpera(Connect);
        }

        private ProdList GetProdData(DBWhere Where)
        {
            string Cols = "ProdNo,ProdName,CateNo,Unit AS ProdUnit,BarCode,IsWeigh,ProdTast,SpecNo,ProdImg,PackWeigh";
            // Whichever column is chosen, it is returned under the alias Price.
            Cols += "," + (m_PriceField == "" ? "Price" : m_PriceField) + " AS Price";
            DBWhere Sale = new DBWhere("State", "1");
            // The on-sale condition is always applied, and any extra conditions are added to it.
            if (Where != null) Sale.Add(Where);
            vmap Data = m_DB.GetSqlTable("Dict_ProdInfo", Cols, Sale, "ProdNo");
            // The pinyin text joins the pinyin of each character of ProdName in order.
            foreach (smap Row in Data.each()) Row["PinYin"] = string.Concat(Row["ProdName"].Select(PinYin.GetPinyin));
            return new ProdList(Data);
        }

        // 有在售商品的类别
        public vmap GetSubCate(ProdSearchRange Range)
        {
            // Only categories with at least one on-sale product are returned.
            vstring Cate = GetProdData(null).Distinct(s => s.CateNo);
            return m_DB.GetSqlTable("Dict_ProdCate", "CateNo,CateName", new DBWhere("CateNo", Cate), "CateNo");
        }

        public ProdList GetProdList()
        {
            return GetProdData(null);
        }

        // 编号、条码开头，或名称、拼音含 Text
        public ProdList SearchProdList(string Text)
        {
            // Only the pinyin match uses the lowered text. Number, barcode and name matches use
            // Text as typed.
            string Lower = Text.ToLower();
            return GetProdData(null).Where<ProdList>(s => s.ProdNo.StartsWith(Text) || s.BarCode.StartsWith(Text) || s.ProdName.Contains(Text) || s.PinYin.Contains(Lower));
        }

        public BaseMetaList<ProdMeta> SearchProdList(string Text, ProdSearchType Type, ProdSearchRange Range)
        {
            if (Range == ProdSearchRange.允许模糊) return SearchProdList(Text);
            // Without fuzzy range, only an exact number or barcode match counts.
            return GetProdData(null).Where(s => s.ProdNo == Text || s.BarCode == Text);
        }

        // 编号或条码相同的先取；允许模糊时只有一个相符的商品也取
        public ProdMeta SearchProdInfo(string Text, ProdSearchType Type, ProdSearchRange Range)
        {
            ProdMeta Prod = FindProdInfo(Text);
            // An exact match wins in any range. Without fuzzy range, a miss returns null.
            if (Prod != null || Range != ProdSearchRange.允许模糊) return Prod;
            ProdList List = SearchProdList(Text);
            // Two or more fuzzy hits are treated as ambiguous and return null.
            return List.size() == 1 ? List.GetTop() : null;
        }

        public ProdMeta FindProdInfo(string ProdNo)
        {
            DBWhere Code = new DBWhere("ProdNo", ProdNo);
            Code.Add("BarCode", ProdNo);
            DBWhere Where = new DBWhere();
            // The number and barcode tests are joined by OR. If both match different products, the
            // one with the lower ProdNo is returned.
            Where.AddOR(Code);
            return GetProdData(Where).GetTop();
        }

        public ProdMeta FindProdInfo(string ProdNo, ProdSearchRange Range)
        {
            return FindProdInfo(ProdNo);
        }

        // 条码秤码：前缀（SaleScaleHead）+ 6 位商品编号 + 5 位重量（克）+ 校验位
        public ProdMeta CodeScaleProdInfo(string Code)
        {
            string Head = m_SyemOpera.GetConfig("SaleScaleHead");
            // A code is accepted only when the prefix is configured, the code starts with it, it
            // is all digits, and its length is the prefix plus 12.
            if (Head == "" || Code.Length != Head.Length + 12 || !Code.StartsWith(Head) || !sys.IsNumberic(Code)) return null;
            ProdMeta Prod = FindProdInfo(Code.Substring(Head.Length, 6));
            if (Prod == null) return null;
            // For example, with prefix "2" and code "2" + "000123" + "01250" + one digit, product
            // 000123 is looked up and 1250 / 1000 gives a WeighQty of 1.25.
            Prod.WeighQty = Code.Substring(Head.Length + 6, 5).ToInt() / 1000D;
            Prod.IsWeigh = false;   //码中已有重量，不再称
            return Prod;
        }

        // 追溯码即批次号（Track_ProdInfo）
        public bool IsTrackCode(string Code)
        {
            // True when at least one Track_ProdInfo row has this TrackSID.
            return m_DB.GetSqlTable("Track_ProdInfo", "TrackSID", new DBWhere("TrackSID", Code), null).size() > 0;
        }

        public ProdMeta FindTrackCode(string Code, out string Err)
        {
            Err = "";
            smap Track = m_DB.GetSqlTable("Track_ProdInfo", "ProdNo", new DBWhere("TrackSID", Code), null).GetTop();
            // A missing trace row and a product that is not on sale produce the same message.
            ProdMeta Prod = Track == null ? null : FindProdInfo(Track["ProdNo"]);
            if (Prod == null) Err = "追溯码没有对应的在售商品！";
            return Prod;
        }
    }
}
