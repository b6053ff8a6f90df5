/*
 * Typed list of shop area rows built from a table; FilterKay reuses the base filter but returns a
 * ShopAreaList, so calls can be chained.
 */
using System;
using ModuBase;

namespace ModuHandleBase
{
    public class ShopAreaList : BaseMetaList<ShopAreaMeta>
    {
        public ShopAreaList()
        {
        }

        public ShopAreaList(vmap Data) : base(Data)
        {
        }

        public ShopAreaList FilterKay(Func<ShopAreaMeta, string> Kay, vstring Value)
        {
            return FilterKay<ShopAreaList>(Kay, Value);
        }
    }
}
