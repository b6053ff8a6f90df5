/*
 * Typed list of BaseMeta entities with lookups, filters and aggregates. Rows from a vmap become
 * entities through Activator.CreateInstance plus SetValue, and ToVmap goes back through GetValue,
 * so each conversion costs one reflection pass per item. The text-based members (Sort, FilterKay
 * and Tovstring by field name) also call GetValue on items for every comparison. Filtering methods
 * return new lists that share the same item objects.
 */
using System;
using System.Collections.Generic;

namespace ModuBase
{
    // 数据实体列表
    public class BaseMetaList<T> : List<T>, IMetaList where T : BaseMeta
    {
        public BaseMetaList()
        {
        }

        public BaseMetaList(vmap Data)
        {
            AddRange(Data);
        }

        /// <summary>
        /// Returns a copy, so the list may be changed while looping over the result.
        /// </summary>
        public IEnumerable<T> each()
        {
            return ToArray();
        }

        public int size()
        {
            return Count;
        }

        public T GetTop()
        {
            return Count > 0 ? this[0] : null;
        }

        public T GetLast()
        {
            return Count > 0 ? this[Count - 1] : null;
        }

        public T FindItem(Func<T, bool> Call)
        {
            foreach (T Item in this) if (Call(Item)) return Item;
            return null;
        }

        public void clear()
        {
            Clear();
        }

        /// <summary>
        /// Returns -1 when no item matches.
        /// </summary>
        public int FindKay(Func<T, bool> Call)
        {
            return FindIndex(s => Call(s));
        }

        /// <summary>
        /// TList needs a public parameterless constructor, and the items are shared, not cloned.
        /// </summary>
        public TList ToMetaList<TList>() where TList : BaseMetaList<T>, new()
        {
            TList List = new TList();
            List.AddRange(this);
            return List;
        }

        public vstring Tovstring(string Field)
        {
            return Tovstring(s => s.GetValue()[Field]);
        }

        // 按 Kay 列升序，Type 为数值时按数值比较
        public void Sort(string Kay, DataType Type)
        {
            // Each comparison rebuilds both items' smap by reflection. Text mode is ordinal, so
            // "10" sorts before "9", while Double mode puts 9 first.
            if (Type == DataType.Double) Sort((a, b) => a.GetValue()[Kay].ToDouble().CompareTo(b.GetValue()[Kay].ToDouble()));
            else Sort((a, b) => string.CompareOrdinal(a.GetValue()[Kay], b.GetValue()[Kay]));
        }

        public IMetaList ToMetaList()
        {
            return this;
        }

        public vmap ToVmap()
        {
            vmap Result = new vmap();
            foreach (T Item in this) Result.Add(Item.GetValue());
            return Result;
        }

        // 按行加入实体，属性取自同名列
        public void AddRange(vmap Data)
        {
            foreach (smap Row in Data)
            {
                // T needs a public parameterless constructor, and columns with no matching
                // property are ignored.
                T Item = (T)Activator.CreateInstance(typeof(T));
                Item.SetValue(Row);
                Add(Item);
            }
        }

        // 从 Start 起最多 Count 项
        public BaseMetaList<T> Slice(int Start, int Count)
        {
            BaseMetaList<T> Result = new BaseMetaList<T>();
            // Stops at the end of the list: with 5 items, Slice(3, 10) returns items 3 and 4.
            for (int i = Start; i < this.Count && i < Start + Count; i++) Result.Add(this[i]);
            return Result;
        }

        public BaseMetaList<T> Where(Func<T, bool> Call)
        {
            return Where<BaseMetaList<T>>(Call);
        }

        public TList Where<TList>(Func<T, bool> Call) where TList : BaseMetaList<T>, new()
        {
            TList Result = new TList();
            foreach (T Item in this) if (Call(Item)) Result.Add(Item);
            return Result;
        }

        // 按属性的文本值筛选
        public BaseMetaList<T> FilterKay(string Field, string Value)
        {
            return Where(s => s.GetValue()[Field] == Value);
        }

        public void RemoveFilter(string Field, string Value)
        {
            RemoveWhere(s => s.GetValue()[Field] == Value);
        }

        public void RemoveWhere(Func<T, bool> Call)
        {
            RemoveAll(s => Call(s));
        }

        public BaseMetaList<T> FilterKay(Func<T, string> Kay, vstring Value)
        {
            return FilterKay<BaseMetaList<T>>(Kay, Value);
        }

        public int GetCount(Func<T, bool> Call)
        {
            return FindAll(s => Call(s)).Count;
        }

        // 满足条件的移到前面，各自保持原顺序
        public void StickTop(Func<T, bool> Call)
        {
            // Call runs twice per item, once in FindAll and again in RemoveAll, so it must give
            // the same answer both times. Example: [a1, b, a2] with Call matching a gives [a1, a2,
            // b].
            List<T> Top = FindAll(s => Call(s));
            RemoveAll(s => Call(s));
            InsertRange(0, Top);
        }

        // 按同名属性加一项
        public void Add(smap Data)
        {
            T Item = (T)Activator.CreateInstance(typeof(T));
            Item.SetValue(Data);
            Add(Item);
        }

        public TList FilterKay<TList>(Func<T, string> Kay, vstring Value) where TList : BaseMetaList<T>, new()
        {
            // Keeps the items whose key Value.find reports as present.
            return Where<TList>(s => Value.find(Kay(s)));
        }

        public double GetSum(Func<T, double> Call)
        {
            double Sum = 0;
            foreach (T Item in this) Sum += Call(Item);
            return Sum;
        }

        // 空列表为 0
        public double GetMax(Func<T, double> Call)
        {
            double Max = 0;
            // The first item seeds Max, so values -3 and -1 give -1 rather than 0.
            for (int i = 0; i < Count; i++) Max = i == 0 ? Call(this[i]) : Math.Max(Max, Call(this[i]));
            return Max;
        }

        public vstring Tovstring(Func<T, string> Call)
        {
            vstring Result = new vstring();
            foreach (T Item in this) Result.Add(Call(Item));
            return Result;
        }

        // 去重的键
        public vstring Distinct(Func<T, string> Kay)
        {
            vstring Result = new vstring();
            // Keys come out in first-seen order, and Kay is called a second time when a new key is
            // added.
            foreach (T Item in this) if (!Result.find(Kay(Item))) Result.Add(Kay(Item));
            return Result;
        }

        public vstring GroupBy(Func<T, string> Kay)
        {
            return Distinct(Kay);
        }

        // 按键分组求和
        public map<string, double> GroupBy(Func<T, string> Kay, Func<T, double> Value)
        {
            map<string, double> Result = new map<string, double>();
            // Example: keys a, b, a with values 1, 2, 3 give a=4 and b=2, in first-seen key order.
            foreach (T Item in this) Result[Kay(Item)] = Result.Get(Kay(Item), 0) + Value(Item);
            return Result;
        }

        public map<string, T> ToMap(Func<T, string> Kay)
        {
            map<string, T> Result = new map<string, T>();
            // A repeated key keeps its first position in the map but points to the last item.
            foreach (T Item in this) Result[Kay(Item)] = Item;
            return Result;
        }

        public smap Tosmap(Func<T, string> Kay, Func<T, string> Value)
        {
            smap Result = new smap();
            // A repeated key keeps the last value.
            foreach (T Item in this) Result.Add(Kay(Item), Value(Item));
            return Result;
        }
    }
}
