/*
 * Generic dictionary that also remembers the order in which keys were first added. m_Kay holds
 * that order and m_Data the values. Re-adding a key replaces its value but keeps its position.
 */
using System;
using System.Collections.Generic;

namespace ModuBase
{
    // 泛型键值表，按插入顺序保存
    public class map<K, V>
    {
        private List<K> m_Kay = new List<K>();
        private Dictionary<K, V> m_Data = new Dictionary<K, V>();

        public V this[K Kay]
        {
            // Unlike smap, a missing key throws KeyNotFoundException; use Get to receive a default
            // instead.
            get { return m_Data[Kay]; }
            set { Add(Kay, value); }
        }

        public void Add(K Kay, V Value)
        {
            if (!m_Data.ContainsKey(Kay)) m_Kay.Add(Kay);
            m_Data[Kay] = Value;
        }

        public bool find(K Kay)
        {
            return m_Data.ContainsKey(Kay);
        }

        public V Get(K Kay)
        {
            return Get(Kay, default(V));
        }

        public V Get(K Kay, V Default)
        {
            V Value;
            return m_Data.TryGetValue(Kay, out Value) ? Value : Default;
        }

        // 按插入顺序的值
        public IEnumerable<V> GetValue()
        {
            foreach (K Kay in m_Kay) yield return m_Data[Kay];
        }

        public int size()
        {
            return m_Kay.Count;
        }

        public IEnumerable<KeyValuePair<K, V>> each()
        {
            // Iterates a copy of the key order, so values may be changed while looping.
            foreach (K Kay in m_Kay.ToArray()) yield return new KeyValuePair<K, V>(Kay, m_Data[Kay]);
        }

        public smap Tosmap(Func<K, string> Kay, Func<V, string> Value)
        {
            smap Result = new smap();
            foreach (var Item in each()) Result.Add(Kay(Item.Key), Value(Item.Value));
            return Result;
        }
    }
}
