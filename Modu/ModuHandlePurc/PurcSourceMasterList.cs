/*
 * Collects plan-source masters and turns them into the plan-source records that a plan saves.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcSourceMasterList : BaseMetaList<PurcSourceMasterMeta>
    {
        // 计划保存的来源
        public PurcPlanSourceList GetSourceList()
        {
            PurcPlanSourceList List = new PurcPlanSourceList();
            // Each record is built from the master's GetValue map, so fields are matched by name.
            foreach (PurcSourceMasterMeta Item in each()) List.Add(new PurcPlanSourceMeta(Item.GetValue()));
            return List;
        }
    }
}
