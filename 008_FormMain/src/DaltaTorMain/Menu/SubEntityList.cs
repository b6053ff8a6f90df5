/*
 * List of category entries that can toggle a category's expanded state by its ID.
 */
using ModuBase;

namespace DaltaTorMain.Menu
{
    public class SubEntityList : BaseMetaList<SubEntityMeta>
    {
        // 展开或收起分类
        public void SwitchExpand(string CateID)
        {
            // Every entry whose CateID matches is flipped, so duplicate IDs all toggle, and an
            // unknown ID changes nothing.
            ForEach(s => { if (s.CateID == CateID) s.IsExpand = !s.IsExpand; });
        }
    }
}
