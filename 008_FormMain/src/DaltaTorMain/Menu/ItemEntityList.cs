/*
 * Typed list of ItemEntityMeta entries that adds no members of its own.
 */
using ModuBase;

namespace DaltaTorMain.Menu
{
    public class ItemEntityList : BaseMetaList<ItemEntityMeta>
    {
    }
}
