/*
 * Serves report design. It holds the category table and the definition list on the server
 * database, and hands out order and system data sources by key. It also supplies the option maps
 * for every design enum. Each map is built by ToMap, which keys enum values by their integer text,
 * while GetOrderMap and GetFieldTypeMap use plain text keys.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleBI
{
    // 分析报表：类别与定义列表、编辑用的选项、单据与系统数据的取数对象
    public class DesignOpera
    {
        /// <summary>
        /// Kept so that every data source handed out gets the same connection.
        /// </summary>
        private ConnectManag m_Connect;
        public TableInfo<BaseMeta> DesignCate;
        public DesignInfoTable DesignInfo;

        public DesignOpera(ConnectManag Connect)
        {
            m_Connect = Connect;
            // Categories come from Analy_DesignCate, with CateNo and CateName as the table's two
            // named columns.
            DesignCate = new TableInfo<BaseMeta>(Connect.GetServerDB(), "Analy_DesignCate", "CateNo", "CateName");
            DesignInfo = new DesignInfoTable(Connect.GetServerDB());
        }

        // 单据取数对象，未知为 null
        public AnalyOrderBase GetOrderHandle(string Kay)
        {
            // Only the key Sale has a source, so callers must handle null for any other key.
            return Kay == "Sale" ? new AnalyOrderSale(m_Connect) : null;
        }

        public SystemDataBase GetSystemHandle(DesignSystemType Type)
        {
            // Any type other than Shop falls back to the product dictionary; each source gets its
            // table and a column-to-name map.
            if (Type == DesignSystemType.Shop) return new SystemDataBase(m_Connect, "Dict_ShopInfo", new smap("ShopNo", "门店编号", "BusinNo", "业务编号"));
            return new SystemDataBase(m_Connect, "Dict_ProdInfo", new smap("ProdNo", "商品编号", "State", "状态"));
        }

        /// <summary>
        /// Keys here must match those GetOrderHandle accepts, and Sale is the only one.
        /// </summary>
        public static smap GetOrderMap()
        {
            return new smap("Sale", "销售单");
        }

        public static smap GetSystemTypeMap()
        {
            return ToMap(DesignSystemType.Shop, "门店资料", DesignSystemType.Prod, "商品资料");
        }

        public static smap GetDesignTypeMap()
        {
            return ToMap(DesignType.Single, "单一报表", DesignType.SheetTable, "多表报表");
        }

        public static smap GetSourceTypeMap()
        {
            return ToMap(DesignSourceType.Report, "报表", DesignSourceType.Order, "单据", DesignSourceType.System, "关联", DesignSourceType.Custom, "查询");
        }

        public static smap GetWhereTypeMap()
        {
            return ToMap(DesignWhereType.BillDate, "单据日期", DesignWhereType.DateTime, "日期时间", DesignWhereType.DateYear, "年份", DesignWhereType.DateMonth, "月份",
                DesignWhereType.SeasonFour, "季度", DesignWhereType.Interval, "日期区间", DesignWhereType.Date, "日期", DesignWhereType.Compile, "多选",
                DesignWhereType.Rule, "单选", DesignWhereType.Screen, "筛选", DesignWhereType.Filter, "过滤", DesignWhereType.Motor, "输入", DesignWhereType.DiffSum, "偏移");
        }

        public static smap GetExtendTypeMap()
        {
            return ToMap(DesignExtendType.Dict, "基础数据", DesignExtendType.Dynam, "Sql语句", DesignExtendType.Custom, "自定义字段", DesignExtendType.Price, "指定价格", DesignExtendType.Unit, "包装单位");
        }

        public static smap GetFieldTypeMap()
        {
            // These keys are plain text, not enum numbers, unlike the maps built by ToMap.
            return new smap("String", "文本", "Number", "数值", "Date", "日期");
        }

        public static smap GetDictTypeMap()
        {
            return ToMap(DesignDictType.Shop, "门店", DesignDictType.Prod, "商品", DesignDictType.PayType, "付款方式");
        }

        public static smap GetSectionTypeMap()
        {
            return ToMap(DesignSectionType.None, "不分段", DesignSectionType.Section, "分段查询", DesignSectionType.SumSection, "分段汇总");
        }

        public static smap GetDataBindTypeMap()
        {
            return ToMap(DesignDataBindType.Fixed, "固定数据", DesignDataBindType.Sql, "SQL语句");
        }

        public static smap GetDataFixedTypeMap()
        {
            return ToMap(DesignDataFixedType.DateRange, "日期范围", DesignDataFixedType.DiffRange, "偏移范围", DesignDataFixedType.NumberRange, "数值范围",
                DesignDataFixedType.MinNumber, "最小值", DesignDataFixedType.MaxNumber, "最大值", DesignDataFixedType.DateQuick, "快捷日期");
        }

        public static smap GetDataDateModeMap()
        {
            return ToMap(DesignDataDateMode.Today, "今天", DesignDataDateMode.Yesterday, "昨天", DesignDataDateMode.MonthStart, "本月初",
                DesignDataDateMode.YearStart, "本年初", DesignDataDateMode.Custom, "自定义");
        }

        public static smap GetDataDateDiffMap()
        {
            return ToMap(DesignDataDateDiff.Day, "日", DesignDataDateDiff.Month, "月", DesignDataDateDiff.Year, "年");
        }

        public static smap GetLoopTypeMap()
        {
            return ToMap(DesignLoopType.None, "不循环", DesignLoopType.Loop, "循环查询");
        }

        // 枚举值（整数文本）→ 名称
        private static smap ToMap(params object[] KayValue)
        {
            smap Result = new smap();
            // Reads the arguments in pairs, and a trailing unpaired item is ignored because i + 1
            // must stay inside the array. Each key must be an Enum and each name a string,
            // otherwise the cast throws InvalidCastException.
            for (int i = 0; i + 1 < KayValue.Length; i += 2) Result.Add(sys._i((Enum)KayValue[i]), (string)KayValue[i + 1]);
            return Result;
        }
    }
}
