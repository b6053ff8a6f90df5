using ModuBase;

namespace DaltaTorGive
{
    /// <summary>
    /// 商品实体列表
    /// </summary>
    class ProdEntityList: BaseMetaList<ProdEntityMeta>
    {
    }
}
