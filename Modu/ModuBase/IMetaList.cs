/*
 * Lets code handle entity lists without knowing their item type.
 */
namespace ModuBase
{
    // 实体列表接口
    public interface IMetaList
    {
        IMetaList ToMetaList();
        vmap ToVmap();
    }
}
