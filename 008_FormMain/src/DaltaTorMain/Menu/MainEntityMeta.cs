/*
 * Home-page model with the signed-in user's name, department and role as text, plus the menu
 * groups; GroupList starts null.
 */
using ModuBase;

namespace DaltaTorMain.Menu
{
    // 导航首页：用户与菜单组
    public class MainEntityMeta : BaseMeta
    {
        public string UserName { get; set; } = "";
        public string DeptName { get; set; } = "";
        public string RoleName { get; set; } = "";
        public ItemEntityList GroupList { get; set; }
    }
}
