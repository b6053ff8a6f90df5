/*
 * Generic List with the small helper set shared by the other collections here: looping over a
 * snapshot, filtering into a new vector and building an smap.
 */
using System;
using System.Collections.Generic;

namespace ModuBase
{
    // 泛型列表
    public class vector<T> : List<T>
    {
        public IEnumerable<T> each()
        {
            // Returns a copy, so the list may change during a loop.
            return ToArray();
        }

        public int size()
        {
            return Count;
        }

        public vector<T> Where(Func<T, bool> Call)
        {
            vector<T> Result = new vector<T>();
            foreach (T Item in this) if (Call(Item)) Result.Add(Item);
            return Result;
        }

        public smap Tosmap(Func<T, string> Kay, Func<T, string> Value)
        {
            smap Result = new smap();
            foreach (T Item in this) Result.Add(Kay(Item), Value(Item));
            return Result;
        }

        public T GetTop()
        {
            // Returns default(T) when empty, which is null for reference types and zero for
            // numbers.
            return Count > 0 ? this[0] : default(T);
        }
    }
}
