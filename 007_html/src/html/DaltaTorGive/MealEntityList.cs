using ModuBase;

namespace DaltaTorGive
{
    /// <summary>
    /// 组合商品列表
    /// </summary>
    class MealEntityList : BaseMetaList<MealEntityMeta>
    {
    }
}
