/*
 * Typed list of stock-take orders, built empty or from query rows. FilterKay forwards to the
 * generic base filter so the result keeps this list type.
 */
using System;
using ModuBase;

namespace ModuHandleMove
{
    public class MoveInvenList : BaseMetaList<MoveInvenMeta>
    {
        public MoveInvenList()
        {
        }

        public MoveInvenList(vmap Data) : base(Data)
        {
        }

        public MoveInvenList FilterKay(Func<MoveInvenMeta, string> Kay, vstring Value)
        {
            return FilterKay<MoveInvenList>(Kay, Value);
        }
    }
}
