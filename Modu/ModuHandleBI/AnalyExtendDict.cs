/*
 * Supplies dictionary data for extend columns. GetColumn names the columns a dictionary type
 * offers, and GetData reads the whole dictionary table with its code column renamed to Kay.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 基础数据扩展的字典表：可加的列，及以 Kay 为编号的行
    public static class AnalyExtendDict
    {
        /// <summary>
        /// Both arrays are indexed by (int)DesignDictType, so their order must follow Shop, Prod,
        /// PayType.
        /// </summary>
        private static readonly string[] m_Table = { "Dict_ShopInfo", "Dict_ProdInfo", "Dict_PayType" };
        private static readonly string[] m_Kay = { "ShopNo", "ProdNo", "PayNo" };

        public static smap GetColumn(DesignDictType Type)
        {
            if (Type == DesignDictType.Shop) return new smap("ShopName", "门店名称");
            if (Type == DesignDictType.Prod) return new smap("ProdName", "商品名称", "Unit", "单位", "Price", "售价");
            return new smap("PayName", "付款名称");
        }

        public static vmap GetData(BaseDB DB, DesignDictType Type)
        {
            return DB.GetSqlTable(m_Table[(int)Type], null).ReplaceKay(m_Kay[(int)Type], "Kay");
        }
    }
}
