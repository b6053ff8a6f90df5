using System.Linq;
using System;
using System.Collections.Generic;

namespace ModuBase
{
    // 数据集：smap 行列表
    public class vmap : List<smap>
    {
        public IEnumerable<smap> each()
        {
            return ToArray();
        }

        public int size()
        {
            return Count;
        }

        public smap GetTop()
        {
            return Count > 0 ? this[0] : null;
        }

        // Field 列为 Value 的首行行号，没有为 -1
        public int FindKay(string Field, string Value)
        {
            // A missing column counts as "", so FindKay(f, "") also matches rows that lack f.
            return FindIndex(s => s[Field] == Value);
        }

        public vmap Where(Func<smap, bool> Call)
        {
            vmap Result = new vmap();
            foreach (smap Row in this) if (Call(Row)) Result.Add(Row);
            return Result;
        }

        public smap Tosmap(string KayField, string ValueField)
        {
            smap Result = new smap();
            // A repeated key keeps the last row's value.
            foreach (smap Row in this) Result.Add(Row[KayField], Row[ValueField]);
            return Result;
        }

        public vstring Tovstring(string Field)
        {
            vstring Result = new vstring();
            foreach (smap Row in this) Result.Add(Row[Field]);
            return Result;
        }

        // 去重的列值
        public vstring Distinct(string Field)
        {
            vstring Result = new vstring();
            foreach (smap Row in this) if (!Result.find(Row[Field])) Result.Add(Row[Field]);
            return Result;
        }

        // 列值按 Map 替换（Map 中没有的保留）
        public vmap ReplaceValue(string Field, smap Map)
        {
            // Changes rows in place and returns this same table.
            foreach (smap Row in this) Row[Field] = Map.Get(Row[Field], Row[Field]);
            return this;
        }

        // 每行加入固定列
        public void AddExtend(smap Data)
        {
            foreach (smap Row in this) Row.Add(Data);
        }

        // 按 Kay 关联 Source，加入其余列
        public void AddExtend(string Kay, vmap Source)
        {
            Dictionary<string, smap> Index = new Dictionary<string, smap>();
            // A repeated key in Source keeps its last row. Rows here with no match stay unchanged,
            // and copied columns overwrite same-named ones.
            foreach (smap Row in Source) Index[Row[Kay]] = Row;
            foreach (smap Row in this)
            {
                smap Find;
                if (Index.TryGetValue(Row[Kay], out Find))
                {
                    foreach (var Item in Find.each()) if (Item.Key != Kay) Row.Add(Item.Key, Item.Value);
                }
            }
        }

        // 按 Kay 查表写入 Field
        public void AddExtend(string Kay, string Field, smap Lookup)
        {
            // A key missing from Lookup writes "".
            foreach (smap Row in this) Row.Add(Field, Lookup[Row[Kay]]);
        }

        // 按 Kay 关联 Source，复制指定列
        public void SetValue(string Kay, vstring Fields, vmap Source)
        {
            Dictionary<string, smap> Index = new Dictionary<string, smap>();
            foreach (smap Row in Source) Index[Row[Kay]] = Row;
            foreach (smap Row in this)
            {
                smap Find;
                if (!Index.TryGetValue(Row[Kay], out Find)) continue;
                // Fields missing from the matched source row are written as "".
                foreach (string Field in Fields) Row.Add(Field, Find[Field]);
            }
        }

        // 只保留指定列
        public vmap CutKay(string Fields)
        {
            vstring Kays = sys.separ(Fields, ',');
            vmap Result = new vmap();
            foreach (smap Row in this)
            {
                smap Info = new smap();
                // Unlike smap.CutKay, columns follow the order of Fields, and missing ones are
                // added as "".
                foreach (string Kay in Kays) Info.Add(Kay, Row[Kay]);
                Result.Add(Info);
            }
            return Result;
        }

        public vmap ReplaceKay(string Kay, string NewKay)
        {
            vmap Result = new vmap();
            // If NewKay already exists, both columns collapse into one, and the value that comes
            // later in the row wins: {a:1, b:2} with ("a", "b") gives {b:2}.
            foreach (smap Row in this) Result.Add(Row.MapKay(s => s == Kay ? NewKay : s));
            return Result;
        }

        // 按 Kay 分组：Sum、Max、Min 为逗号分隔的列（空为无），Count 为行数列名（空为不计）
        public vmap GroupKay(string Kay, string Sum, string Max, string Count, string Min)
        {
            vmap Result = new vmap();
            // Each distinct key rescans all rows, so the cost grows with groups times rows. Every
            // group has at least one row, so Max and Min never see an empty set. Example: rows
            // (k=a, v=1), (k=a, v=3), (k=b, v=2) with Sum "v" and Count "n" give (k=a, v=4, n=2)
            // and (k=b, v=2, n=1).
            foreach (string Value in Distinct(Kay).each())
            {
                vmap Rows = Where(s => s[Kay] == Value);
                smap Row = new smap(Kay, Value);
                foreach (string Field in sys.separ(Sum, ',').each()) Row.Add(Field, Rows.GetSum(Field).ToStr());
                foreach (string Field in sys.separ(Max, ',').each()) Row.Add(Field, Rows.Max(s => s[Field].ToDouble()).ToStr());
                foreach (string Field in sys.separ(Min, ',').each()) Row.Add(Field, Rows.Min(s => s[Field].ToDouble()).ToStr());
                if (Count != "") Row.Add(Count, Rows.size().ToStr());
                Result.Add(Row);
            }
            return Result;
        }

        public double GetSum(string Field)
        {
            return GetSum(s => s[Field].ToDouble());
        }

        public double GetSum(vstring Fields)
        {
            // Adds up several columns in each row, then totals over all rows.
            return GetSum(s => { double Sum = 0; foreach (string Field in Fields) Sum += s[Field].ToDouble(); return Sum; });
        }

        public double GetSum(Func<smap, double> Call)
        {
            double Sum = 0;
            foreach (smap Row in this) Sum += Call(Row);
            return Sum;
        }

        // 行列转置：除 Kay 外每列成一行，行的 Kay 值成列
        public vmap Transpose(string Kay)
        {
            vmap Result = new vmap();
            if (Count == 0) return Result;
            // Columns come from the first row only, and other rows' extra columns are ignored.
            // Example: rows (id=r1, x=1, y=2) and (id=r2, x=3, y=4) with Transpose("id") give
            // (id=x, r1=1, r2=3) and (id=y, r1=2, r2=4).
            foreach (string Column in this[0].GetKay())
            {
                if (Column == Kay) continue;
                smap Info = new smap(Kay, Column);
                foreach (smap Row in this) Info.Add(Row[Kay], Row[Column]);
                Result.Add(Info);
            }
            return Result;
        }

        // 透视：按 Row 分组，Column 的值成列，填入 Value
        public vmap Pivot(string Row, string Column, string Value)
        {
            vmap Result = new vmap();
            Dictionary<string, smap> Index = new Dictionary<string, smap>();
            foreach (smap Item in this)
            {
                smap Info;
                // Output rows follow the first appearance of each Row value. Each output row holds
                // only the columns seen in its group, and a repeated Row and Column pair keeps the
                // last Value.
                if (!Index.TryGetValue(Item[Row], out Info))
                {
                    Info = new smap(Row, Item[Row]);
                    Index.Add(Item[Row], Info);
                    Result.Add(Info);
                }
                Info.Add(Item[Column], Item[Value]);
            }
            return Result;
        }

        // 逆透视：Columns 各列拆成行
        public vmap UnPivot(string Kay, vstring Columns, string ColumnName, string ValueName)
        {
            vmap Result = new vmap();
            foreach (smap Row in this)
            {
                // Example: the row (id=1, a=5, b=6) with Columns a and b gives (id=1, col=a,
                // val=5) and (id=1, col=b, val=6). Absent columns give "".
                foreach (string Column in Columns) Result.Add(new smap(Kay, Row[Kay], ColumnName, Column, ValueName, Row[Column]));
            }
            return Result;
        }
    }
}
