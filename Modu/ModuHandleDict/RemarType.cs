/*
 * Remark categories stored as integers.
 */
namespace ModuHandleDict
{
    public enum RemarType
    {
        PreOrder = 1,
    }
}
