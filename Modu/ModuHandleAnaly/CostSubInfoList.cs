/*
 * Typed list of cost items, which CostOrder uses to check fill amounts.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    public class CostSubInfoList : BaseMetaList<CostSubInfoMeta>
    {
    }
}
