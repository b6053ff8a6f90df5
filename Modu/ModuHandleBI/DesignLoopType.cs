/*
 * Values 0 and 1; DesignOpera.GetLoopTypeMap names them.
 */
namespace ModuHandleBI
{
    // 循环查询
    public enum DesignLoopType
    {
        None,
        Loop
    }
}
