/*
 * One storage location, filled from a query row when constructed.
 */
using ModuBase;

namespace ModuHandleDepot
{
    // 库位（Depot_LocatInfo）
    public class DepotLocatInfoMeta : BaseMeta
    {
        public string LocatNo { get; set; } = "";
        public string LocatName { get; set; } = "";

        public DepotLocatInfoMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
