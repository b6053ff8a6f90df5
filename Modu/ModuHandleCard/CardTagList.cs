/*
 * A typed list of card tag definitions.
 */
using ModuBase;

namespace ModuHandleCard
{
    public class CardTagList : BaseMetaList<CardTagMeta>
    {
    }
}
