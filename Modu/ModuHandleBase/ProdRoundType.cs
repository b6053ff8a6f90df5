/*
 * None, Round and Floor are numbered 0, 1 and 2 explicitly.
 */
namespace ModuHandleBase
{
    // 称重金额的取整：不取整、四舍五入到角、抹去分
    public enum ProdRoundType
    {
        None = 0,
        Round = 1,
        Floor = 2,
    }
}
