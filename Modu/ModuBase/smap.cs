/*
 * String-to-string dictionary that keeps first-insertion order, with m_Kay for the order and
 * m_Data for the values. Reads never fail: a missing or null key yields "", and stored nulls
 * become "". Adding an existing key overwrites its value in place, which decides how Add(smap),
 * Mixin and MapKay handle collisions. Implementing IEnumerable with an Add method lets collection
 * initializers such as new smap() { other } work.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ModuBase
{
    // 字符串键值表，按插入顺序保存
    public class smap : IEnumerable<KeyValuePair<string, string>>
    {
        private List<string> m_Kay = new List<string>();
        private Dictionary<string, string> m_Data = new Dictionary<string, string>();

        public smap()
        {
        }

        // 键值成对传入：("Kay1", Value1, "Kay2", Value2 ...)，空键空值为占位（空键有值的如 "" → "全部" 保留）；落单的末键值为 ""
        public smap(params object[] KayValue)
        {
            for (int i = 0; i < KayValue.Length; i += 2)
            {
                // Convert.ToString gives "" for a null key, and a pair is dropped only when both
                // its key and its value are empty. Example: ("a", 1, "", "", "c") keeps a and c,
                // with c set to "".
                string Kay = Convert.ToString(KayValue[i]);
                object Value = i + 1 < KayValue.Length ? KayValue[i + 1] : "";
                if (Kay != "" || BaseExtend.ToStr(Value) != "") Add(Kay, Value);
            }
        }

        public string this[string Kay]
        {
            get { string Value; return Kay != null && m_Data.TryGetValue(Kay, out Value) ? Value : ""; }
            set { Add(Kay, value); }
        }

        public void Add(string Kay, string Value)
        {
            if (!m_Data.ContainsKey(Kay)) m_Kay.Add(Kay);
            m_Data[Kay] = Value ?? "";
        }

        public void Add(string Kay, object Value)
        {
            Add(Kay, BaseExtend.ToStr(Value));
        }

        public void Add(smap Data)
        {
            // Values from Data overwrite same-named keys in place, and new keys go to the end.
            foreach (var Item in Data.each()) Add(Item.Key, Item.Value);
        }

        public void AddRange(smap Data)
        {
            Add(Data);
        }

        public bool find(string Kay)
        {
            return Kay != null && m_Data.ContainsKey(Kay);
        }

        public int size()
        {
            return m_Kay.Count;
        }

        // 第一个键
        public string GetTop()
        {
            return m_Kay.Count > 0 ? m_Kay[0] : "";
        }

        public smap Copy()
        {
            // The initializer calls Add(smap), which gives a new smap with the same pairs in the
            // same order.
            return new smap() { this };
        }

        public string Get(string Kay, string Default)
        {
            return find(Kay) ? m_Data[Kay] : Default;
        }

        public IEnumerable<KeyValuePair<string, string>> each()
        {
            // Iterates a copy of the key order, so the smap may gain keys while looping.
            foreach (string Kay in m_Kay.ToArray()) yield return new KeyValuePair<string, string>(Kay, m_Data[Kay]);
        }

        public vstring GetKay()
        {
            return new vstring(m_Kay.ToArray());
        }

        public vstring GetValue()
        {
            vstring Result = new vstring();
            foreach (string Kay in m_Kay) Result.Add(m_Data[Kay]);
            return Result;
        }

        public smap MapKay(Func<string, string> Call)
        {
            smap Result = new smap();
            // If Call maps two keys to one, the later value wins at the first key's position.
            foreach (var Item in each()) Result.Add(Call(Item.Key), Item.Value);
            return Result;
        }

        public smap MapValue(Func<string, string> Call)
        {
            smap Result = new smap();
            foreach (var Item in each()) Result.Add(Item.Key, Call(Item.Value));
            return Result;
        }

        // 只保留指定的键（逗号分隔），顺序不变
        public smap CutKay(string Kays)
        {
            vstring List = sys.separ(Kays, ',');
            smap Result = new smap();
            // Output order follows this smap, not Kays, and listed keys that are absent are
            // skipped.
            foreach (var Item in each()) if (List.find(Item.Key)) Result.Add(Item.Key, Item.Value);
            return Result;
        }

        // 混入一项，First 放在最前
        public smap Mixin(string Kay, string Value, MixinPosit Posit = MixinPosit.Last)
        {
            smap Result = new smap();
            // On a colliding key, First ends with this smap's value at the front, while Last keeps
            // the original position but takes the new value. Example: {a:1, b:2} with Mixin("a",
            // "x", First) gives {a:1, b:2}; with Last it gives {a:x, b:2}.
            if (Posit == MixinPosit.First) Result.Add(Kay, Value);
            Result.Add(this);
            if (Posit != MixinPosit.First) Result.Add(Kay, Value);
            return Result;
        }

        // 转为两列数据集
        public vmap ToVmap(string KayField, string ValueField)
        {
            vmap Result = new vmap();
            // Each pair becomes a two-column row: {a:1} with "k" and "v" gives the row {k:a, v:1}.
            foreach (var Item in each()) Result.Add(new smap(KayField, Item.Key, ValueField, Item.Value));
            return Result;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return each().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
