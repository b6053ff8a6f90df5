using System;
using System.Collections.Generic;

namespace ModuBase
{
    // 数据实体列表
    public class BaseMetaList<T> : List<T>, IMetaList where T : BaseMeta
    {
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

        public void clear()
        {
            Clear();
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
    }
}
