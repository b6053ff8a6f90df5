/*
 * Master is 0 and Detail is 1, by default enum numbering.
 */
namespace ModuHandleBI
{
    // 单据视图
    public enum DesignOrderView
    {
        Master,
        Detail
    }
}
