/*
 * Six values, 0 to 5; DesignOpera.GetDataFixedTypeMap names each one.
 */
namespace ModuHandleBI
{
    // 输入条件的数据类型
    public enum DesignDataFixedType
    {
        DateRange,
        DiffRange,
        NumberRange,
        MinNumber,
        MaxNumber,
        DateQuick
    }
}
