/*
 * Product search modes.
 */
namespace ModuHandleDict
{
    public enum ProdSearchType
    {
        品名检索 = 0,
    }
}
