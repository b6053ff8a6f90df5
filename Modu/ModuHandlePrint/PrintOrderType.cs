/*
 * Lists the document types that can be printed; only the shift report exists.
 */
namespace ModuHandlePrint
{
    // 打印单据类型
    public enum PrintOrderType
    {
        BJD,        //班结单
    }
}
