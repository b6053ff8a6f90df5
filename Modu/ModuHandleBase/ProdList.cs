/*
 * Typed list of products. The vmap constructor wraps each row in a ProdMeta, and FilterKay passes
 * the call to the base generic filter so that its result is a ProdList.
 */
using System;
using ModuBase;

namespace ModuHandleBase
{
    public class ProdList : BaseMetaList<ProdMeta>
    {
        public ProdList()
        {
        }

        public ProdList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new ProdMeta(Row));
        }

        public ProdList FilterKay(Func<ProdMeta, string> Kay, vstring Value)
        {
            return FilterKay<ProdList>(Kay, Value);
        }
    }
}
