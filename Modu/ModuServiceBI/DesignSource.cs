/*
 * Builds the data behind an analysis dashboard. GetSource first resolves the condition values:
 * defaults fill empty date conditions, and offset conditions are then derived from other fields.
 * For each data set, GetLoop either fetches once or fetches once per loop item with shifted dates.
 * GetTable picks the source by type (report callback, order handle, system handle or SQL queries)
 * and then applies the set's extensions in Sort order. The result holds one table per data set,
 * keyed by its name.
 */
using System;
using System.Linq;
using ModuBase;
using ModuData;
using ModuHandleBI;
using ModuHandleReport;
using ModuHandleSyem;

namespace ModuServiceBI
{
    // 分析数据的生成：补全条件值，逐个数据集取数（报表、单据、系统资料、自定义查询），再做扩展与循环
    public class DesignSource
    {
        private ConnectManag m_Connect;
        private BaseDB m_DB;
        private DesignOpera m_DesignOpera;

        public DesignSource(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_DB = Connect.GetServerDB();
            m_DesignOpera = new DesignOpera(Connect);
        }

        // Query 为界面上的条件值；Only 不为 null 时只取这一个数据集
        public AnalyTableList GetSource(DesignInfoMeta Info, smap Query, Func<DesignSourceMeta, smap, SourceSet> Report, DesignSourceMeta Only)
        {
            // Conditions are resolved once and shared by every data set, so all sets see the same
            // defaults and offsets.
            smap Param = GetQuery(Info.WhereList, Query);
            AnalyTableList Result = new AnalyTableList();
            foreach (DesignSourceMeta Source in Info.SourceList.each())
            {
                // Only is compared by reference. Sets are added in SourceList order under their
                // Name.
                if (Only == null || Only == Source) Result.Add(Source.Name, GetLoop(Source, Param, Report));
            }
            return Result;
        }

        // 条件值：空的取默认，偏移条件由原字段的值偏移得出
        public static smap GetQuery(DesignWhereList WhereList, smap Query)
        {
            smap Result = new smap();
            // Entered values are taken first, and defaults only fill fields the user left empty.
            Result.Add(Query);
            foreach (DesignWhereMeta Where in WhereList.each())
            {
                string Value = GetDefault(Where, DateTime.Today);
                // Skipped when the user gave a value or the condition type has no default.
                if (Result[Where.Field] != "" || Value == "") continue;
                Result[Where.Field] = Value;
                // A range whose start was empty gets the same default for its End key, so an empty
                // range becomes today to today, unless End was already entered.
                if (IsRange(Where) && Result[Where.Field + "End"] == "") Result[Where.Field + "End"] = Value;
            }
            // Offsets run after the defaults, so they can shift a defaulted field: DiffField's
            // value (and its End) is shifted and written to Field.
            foreach (DesignWhereMeta Where in WhereList.Where(s => s.Type == DesignWhereType.DiffSum).each()) ShiftDate(Result, Where.DiffField, Where.Field, Where.DiffType, Where.DiffValue);
            return Result;
        }

        // 日期区间类条件（界面取 Field 与 Field+"End"）
        public static bool IsRange(DesignWhereMeta Where)
        {
            // && binds tighter than ||, so a Motor condition counts as a range only when its
            // FixedType is the date-range kind.
            return sys.IsIn(Where.Type, DesignWhereType.BillDate, DesignWhereType.DateTime, DesignWhereType.Interval)
                || Where.Type == DesignWhereType.Motor && Where.FixedType == sys._i(DesignDataFixedType.DateRange);
        }

        // 默认值：日期类为今天所在的日、年、月、季，快捷日期按 DateMode；其余无默认
        private static string GetDefault(DesignWhereMeta Where, DateTime Today)
        {
            if (Where.Type == DesignWhereType.DateYear) return Today.ToString("yyyy");
            if (Where.Type == DesignWhereType.DateMonth) return Today.ToString("yyyy-MM");
            // Quarter as year-quarter. For example, months 1 to 3 give 1, and month 8 gives
            // (8+2)/3 = 3.
            if (Where.Type == DesignWhereType.SeasonFour) return Today.Year + "-" + (Today.Month + 2) / 3;
            if (Where.Type == DesignWhereType.Motor && Where.FixedType == sys._i(DesignDataFixedType.DateQuick))
            {
                // A custom quick date returns DateCustom exactly as stored, without reformatting.
                if (Where.DateMode == sys._i(DesignDataDateMode.Custom)) return Where.DateCustom;
                // Yesterday steps back one day, and MonthStart moves to day 1 (day 17 minus 16
                // days gives the 1st). YearStart moves to 1 January, and any other mode keeps
                // today.
                if (Where.DateMode == sys._i(DesignDataDateMode.Yesterday)) Today = Today.AddDays(-1);
                else if (Where.DateMode == sys._i(DesignDataDateMode.MonthStart)) Today = Today.AddDays(1 - Today.Day);
                else if (Where.DateMode == sys._i(DesignDataDateMode.YearStart)) Today = new DateTime(Today.Year, 1, 1);
                return Today.ToString("yyyy-MM-dd");
            }
            // Plain dates and ranges default to today, and every other type returns empty, meaning
            // no default.
            return Where.Type == DesignWhereType.Date || IsRange(Where) ? Today.ToString("yyyy-MM-dd") : "";
        }

        // From 条件（区间连同 From+"End"）的日期按 Type 偏移 Value 后写入 To
        private static void ShiftDate(smap Data, string From, string To, string Type, int Value)
        {
            // Kay takes "" then "End", so the start and end keys of a range are both handled. An
            // empty key is skipped.
            foreach (string Kay in new vstring("", "End"))
            {
                if (Data[From + Kay] == "") continue;
                DateTime Day = sys._DateTime(Data[From + Kay]);
                // Only the Year and Month values are matched; any other Type shifts by days. For
                // example, Value -7 moves one week back.
                if (Type == sys._i(DesignDataDateDiff.Year)) Day = Day.AddYears(Value);
                else if (Type == sys._i(DesignDataDateDiff.Month)) Day = Day.AddMonths(Value);
                else Day = Day.AddDays(Value);
                // From and To may be the same key, which shifts the value in place, as GetLoop
                // does.
                Data[To + Kay] = Day.ToString("yyyy-MM-dd");
            }
        }

        // 循环查询：每个循环项偏移一次条件取数，行加 LoopName 列后合并
        private vmap GetLoop(DesignSourceMeta Source, smap Param, Func<DesignSourceMeta, smap, SourceSet> Report)
        {
            // A set that doesn't loop fetches once with the shared conditions.
            if (Source.LoopType != sys._i(DesignLoopType.Loop)) return GetTable(Source, Param, Report);
            vmap Result = new vmap();
            foreach (DesignLoopMeta Loop in Source.LoopList.each())
            {
                // Each loop item shifts a new map filled from Param, so offsets don't build up
                // from one item to the next.
                smap Shift = new smap();
                Shift.Add(Param);
                ShiftDate(Shift, Loop.DiffField, Loop.DiffField, Loop.DiffType, Loop.DiffValue);
                vmap Rows = GetTable(Source, Shift, Report);
                // The LoopName column keeps the items apart after merging. For example, two items
                // of 10 rows each give 20 rows.
                Rows.AddExtend(new smap("LoopName", Loop.Name));
                Result.AddRange(Rows);
            }
            return Result;
        }

        /// <summary>
        /// Fetches one set's rows by Source.Type. Report, Order and System sources bind their
        /// parameters from the conditions through GetBind, and any other type runs its own queries.
        /// Extensions then apply to whatever rows resulted, including an empty set.
        /// </summary>
        private vmap GetTable(DesignSourceMeta Source, smap Param, Func<DesignSourceMeta, smap, SourceSet> Report)
        {
            vmap Rows = new vmap();
            if (Source.Type == DesignSourceType.Report)
            {
                smap Query = GetBind(Source.ReportParam, Param);
                Query.Add(GetBind(Source.ReportWhere, Param));
                SourceSet Set = Report(Source, Query);
                // A null result from the report callback leaves the set empty instead of failing.
                if (Set != null) Rows = Set.Data;
            }
            else if (Source.Type == DesignSourceType.Order)
            {
                AnalyOrderBase Handle = m_DesignOpera.GetOrderHandle(Source.OrderKay);
                smap Where = GetBind(Source.OrderParam, Param);
                Where.Add(GetBind(Source.OrderWhere, Param));
                // An unknown OrderKay gives a null handle and an empty set. The group and sum
                // field lists are comma separated.
                if (Handle != null) Rows = Handle.GetData((DesignOrderView)Source.OrderView.ToInt(), sys.separ(Source.OrderGroup, ','), sys.separ(Source.OrderSum, ','), Where);
            }
            else if (Source.Type == DesignSourceType.System)
            {
                Rows = m_DesignOpera.GetSystemHandle((DesignSystemType)Source.SystemType.ToInt()).GetData(GetBind(Source.SystemWhere, Param));
            }
            else
            {
                // Queries run in Sort order, and their rows are appended into one set.
                foreach (DesignQueryMeta Query in Source.QueryList.OrderBy(s => s.Sort)) Rows.AddRange(GetQueryData(Query, Param));
                // When fields are listed, only those columns are kept, in the fields' Sort order.
                if (Source.FieldList.size() > 0) Rows = Rows.CutKay(string.Join(",", Source.FieldList.OrderBy(s => s.Sort).Select(s => s.Field)));
            }
            // Extensions run in Sort order on the same rows, so a later one can key on a column
            // added by an earlier one.
            foreach (DesignExtendMeta Extend in Source.ExtendList.OrderBy(s => s.Sort)) AddExtend(Rows, Extend, Param);
            return Rows;
        }

        // "键|值" 文本 → 键 → 值；值是条件的 Field 时取条件的值（有区间时另加 键+"End"）
        private static smap GetBind(string Text, smap Param)
        {
            // For example, with Param holding Date=a and DateEnd=b, the text "Start|Date;Shop|01"
            // gives Start=a, StartEnd=b and Shop=01. A value that is not a condition key passes
            // through as a literal.
            smap Result = new smap();
            foreach (string Item in sys.separ(Text, ';'))
            {
                // The key is the part before the first '|', and the value is everything after it.
                string Kay = sys.separ(Item, '|').GetTop(), Value = sys.SubString(Item, Item.IndexOf('|') + 1);
                Result.Add(Kay, Param.find(Value) ? Param[Value] : Value);
                if (Param.find(Value + "End")) Result.Add(Kay + "End", Param[Value + "End"]);
            }
            return Result;
        }

        // 查询语句；分段时按 SectionTime 条件的区间每 SectionSpace 天执行一次，分段汇总再按 SectionKay 合计
        private vmap GetQueryData(DesignQueryMeta Query, smap Param)
        {
            // An unsectioned query runs once, with all conditions as parameters.
            if (Query.SectionType == DesignSectionType.None) return m_DB.GetSqlQuery(Query.Sql, Param);
            vmap Rows = new vmap();
            string Kay = Query.SectionTime;
            // The section field must be a range condition, since both Kay and Kay+"End" are read.
            DateTime End = sys._DateTime(Param[Kay + "End"]);
            // A space of zero or less is treated as one day, which keeps the loop advancing.
            int Space = Math.Max(1, Query.SectionSpace);
            // The start is cut to its date, and each pass runs the SQL for one slice. For example,
            // days 1 to 10 with space 4 give slices 1–4, 5–8 and 9–10.
            for (DateTime Day = sys._DateTime(Param[Kay]).Date; Day <= End; Day = Day.AddDays(Space))
            {
                smap Part = new smap();
                Part.Add(Param);
                Part[Kay] = Day.ToString("yyyy-MM-dd");
                // The last slice ends at End instead of running past it.
                Part[Kay + "End"] = (Day.AddDays(Space - 1) < End ? Day.AddDays(Space - 1) : End).ToString("yyyy-MM-dd");
                Rows.AddRange(m_DB.GetSqlQuery(Query.Sql, Part));
            }
            // SumSection folds the slices back together per key, and any other section type
            // returns the slices' rows as they are.
            return Query.SectionType == DesignSectionType.SumSection ? GetSum(Rows, sys.separ(Query.SectionKay, ',')) : Rows;
        }

        // 按主键合并行，其余数值列相加
        private static vmap GetSum(vmap Rows, vstring Kays)
        {
            // The first row seen for each key becomes the accumulator, and later rows with the
            // same key add into it, so the output keeps first-seen order.
            vmap Result = new vmap();
            map<string, smap> Index = new map<string, smap>();
            foreach (smap Row in Rows.each())
            {
                // The key columns' values are joined with '|' to form the group key.
                string Kay = string.Join("|", Kays.Select(s => Row[s]));
                if (!Index.find(Kay))
                {
                    Index.Add(Kay, Row);
                    Result.Add(Row);
                    continue;
                }
                smap Sum = Index[Kay];
                foreach (var Item in Row.each())
                {
                    // Key columns and non-numeric values keep the first row's value, and numeric
                    // ones are summed as doubles. For example, Qty 2 and 3.5 give 5.5.
                    if (!Kays.find(Item.Key) && sys.IsNumberic(Item.Value)) Sum[Item.Key] = (Sum[Item.Key].ToDouble() + Item.Value.ToDouble()).ToStr();
                }
            }
            return Result;
        }

        // 扩展：按行的 Field 值查表加列（基础数据、SQL、自定义字段），或算价格、换单位
        private void AddExtend(vmap Rows, DesignExtendMeta Extend, smap Param)
        {
            // The lookup types fill Data with a Kay column and list the columns to add in Fields.
            // Price and Unit change Rows directly and leave Fields empty, so the final loop adds
            // nothing for them. Their parameters bind against an empty map, so only literal values
            // pass through.
            vmap Data = new vmap();
            vstring Fields = new vstring();
            if (Extend.Type == DesignExtendType.Dict)
            {
                Data = AnalyExtendDict.GetData(m_DB, (DesignDictType)Extend.DictType.ToInt());
                Fields = sys.separ(Extend.DictField, ',');
            }
            else if (Extend.Type == DesignExtendType.Dynam)
            {
                // The SQL result's Extend.Field column is renamed to Kay, the column the final
                // lookup keys on.
                Data = m_DB.GetSqlQuery(Extend.DynamSql, Param).ReplaceKay(Extend.Field, "Kay");
                Fields = sys.stringTovvector(Extend.DynamField).ToVmap("Field").Tovstring("Field");
            }
            else if (Extend.Type == DesignExtendType.Custom)
            {
                // Supplier custom fields read the supplier table keyed by SuppNo, and any other
                // custom type reads the vendor table keyed by VenderNo.
                bool IsSupp = (CustomModuType)Extend.CustomType.ToInt() == CustomModuType.PurcSupplier;
                Data = m_DB.GetSqlTable(IsSupp ? "Purc_SuppInfo" : "Purc_VenderInfo", null).ReplaceKay(IsSupp ? "SuppNo" : "VenderNo", "Kay");
                Fields = sys.separ(Extend.CustomField, ',');
            }
            else if (Extend.Type == DesignExtendType.Price) CustomCalcu.SetPrice(m_Connect, Rows, GetBind(Extend.PriceParam, new smap()));
            else if (Extend.Type == DesignExtendType.Unit) CustomCalcu.SetUnit(m_Connect, Rows, GetBind(Extend.UnitParam, new smap()));
            // For each field, every row gets a new column, looked up by the row's Extend.Field
            // value in Data's Kay-to-field map.
            foreach (string Field in Fields) Rows.AddExtend(Extend.Field, Field, Data.Tosmap("Kay", Field));
        }
    }
}
