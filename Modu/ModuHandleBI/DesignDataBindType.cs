/*
 * Values 0 and 1; DesignOpera.GetDataBindTypeMap names them.
 */
namespace ModuHandleBI
{
    // 选择类条件的数据来源
    public enum DesignDataBindType
    {
        Fixed,
        Sql
    }
}
