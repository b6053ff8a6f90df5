/*
 * Typed list of per-payment-type shift cash lines that adds nothing to its base list.
 */
using ModuBase;

namespace ModuHandleRare
{
    public class RareShiftCashList : BaseMetaList<RareShiftCashMeta>
    {
    }
}
