/*
 * Runs report post-calculations on row maps in place: it fills prices from product data and
 * converts quantities into packing units per product. Param maps each column role to a column name
 * in Rows, using the keys that GetCalcuColumn lists.
 */
using System.Linq;
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleReport
{
    // 自定义计算：按参数给数据行加价格、换包装单位；参数列 ProdField 为商品编号所在的列
    public static class CustomCalcu
    {
        // 参数列 → 名称（价格另有 GradeNo、单位另有 UnitType）
        public static smap GetCalcuColumn(ReportCalcuType Type)
        {
            // Price calculation needs price and amount columns as well; unit conversion needs only
            // product and quantity.
            if (Type == ReportCalcuType.Price) return new smap("ProdField", "商品列", "QtyField", "数量列", "PriceField", "单价列", "AmtField", "金额列");
            return new smap("ProdField", "商品列", "QtyField", "数量列");
        }

        // 单价列写商品资料的零售价（唯一的价格等级），有金额列时写 数量 × 单价
        public static void SetPrice(ConnectManag Connect, vmap Rows, smap Param)
        {
            // Loads every product's price once, rather than once per row.
            smap Price = Connect.GetServerDB().GetSqlTable("Dict_ProdInfo", "ProdNo,Price", null, null).Tosmap("ProdNo", "Price");
            foreach (smap Row in Rows.each())
            {
                // Products not found get "0".
                Row[Param["PriceField"]] = Price.Get(Row[Param["ProdField"]], "0");
                // Amount is quantity times the price just written: 3 × 2.5 gives 7.5. It is
                // skipped when AmtField is empty.
                if (Param["AmtField"] != "") Row[Param["AmtField"]] = (Row[Param["QtyField"]].ToDouble() * Row[Param["PriceField"]].ToDouble()).ToStr();
            }
        }

        // QtyField 的基本单位数量换到 UnitType 单位，并写 UnitType、ProdUnit 列
        public static void SetUnit(ConnectManag Connect, vmap Rows, smap Param)
        {
            ProdUnitOpera Opera = new ProdUnitOpera(Connect);
            string Prod = Param["ProdField"];
            // Each distinct product is converted once, over all of its rows together.
            foreach (string ProdNo in Rows.Tovstring(Prod).Distinct())
            {
                // UnitType is read as an integer and cast to ProdUnitType.
                Opera.ExtendProdUnit((ProdUnitType)Param["UnitType"].ToInt(), ProdNo, Rows.Where(s => s[Prod] == ProdNo), new ProdUnitColumn(Param["QtyField"]));
            }
        }
    }
}
