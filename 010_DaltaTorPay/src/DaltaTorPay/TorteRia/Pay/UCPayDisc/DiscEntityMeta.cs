/*
 * Adds a selection flag to discount info for binding, along with a plain list type that holds
 * these entities.
 */
using ModuBase;
using ModuHandleDisc;

namespace DaltaTorPay
{
    /// <summary>
    /// 实体:优惠信息
    /// </summary>
    internal class DiscEntityMeta : DiscInfoMeta
    {
        public bool IsSelect { get; set; }
    }

    //-------------------------------------------

    /// <summary>
    /// 列表:优惠信息
    /// </summary>
    internal class DiscEntityList : BaseMetaList<DiscEntityMeta>
    {
    }
}
