/*
 * Typed list of shop rows. Where and FilterKay call the generic base versions with ShopList as the
 * result type, so filtered results stay ShopList and can be chained.
 */
using System;
using ModuBase;

namespace ModuHandleBase
{
    public class ShopList : BaseMetaList<ShopMeta>
    {
        public ShopList()
        {
        }

        public ShopList(vmap Data) : base(Data)
        {
        }

        public new ShopList Where(Func<ShopMeta, bool> Call)
        {
            return Where<ShopList>(Call);
        }

        public ShopList FilterKay(Func<ShopMeta, string> Kay, vstring Value)
        {
            return FilterKay<ShopList>(Kay, Value);
        }
    }
}
