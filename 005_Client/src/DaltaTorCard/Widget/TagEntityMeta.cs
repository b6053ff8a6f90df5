/*
 * Carries a tag's number, name and active flag as settable properties on BaseMeta.
 */
using ModuBase;

namespace DaltaTorCard.Widget
{
    class TagEntityMeta : BaseMeta
    {
        public string TagNo { get; set; }
        public string TagName { get; set; }
        public bool IsActive { get; set; }
    }
}
