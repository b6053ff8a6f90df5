/*
 * One navigation entry with an ID, a display name and an IsActive flag that callers set after
 * construction, as NavQuickHandle does for its tabs.
 */
using ModuBase;

namespace DaltaTorMain.Menu
{
    // 导航项：菜单组或菜单
    public class ItemEntityMeta : BaseMeta
    {
        public string ID { get; set; } = "";
        public string Name { get; set; } = "";
        public bool IsActive { get; set; }

        public ItemEntityMeta(string ID, string Name)
        {
            this.ID = ID;
            this.Name = Name;
        }
    }
}
