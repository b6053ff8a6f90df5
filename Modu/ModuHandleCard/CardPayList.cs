/*
 * A typed list of per-card payment entries.
 */
using ModuBase;

namespace ModuHandleCard
{
    public class CardPayList : BaseMetaList<CardPayMeta>
    {
    }
}
