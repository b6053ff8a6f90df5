/*
 * Collection type for CostFillDetailMeta rows; all of its behaviour comes from BaseMetaList.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    public class CostFillDetailList : BaseMetaList<CostFillDetailMeta>
    {
    }
}
