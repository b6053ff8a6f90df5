/*
 * Chooses numeric or text comparison for BaseMetaList.Sort.
 */
namespace ModuBase
{
    // 排序、比较时值的类别
    public enum DataType
    {
        String = 0,
        Double = 1,
    }
}
