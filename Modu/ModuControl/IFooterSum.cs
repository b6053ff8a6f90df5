/*
 * Implementers turn all grid rows into one text fragment for the footer.
 */
using ModuBase;

namespace ModuControl
{
    // 自定义合计（ProdWeightWidget）
    public interface IFooterSum
    {
        string GetSum(vmap Data);
    }
}
