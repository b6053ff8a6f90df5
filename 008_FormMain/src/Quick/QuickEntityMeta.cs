/*
 * Quick-menu model with the tab strip plus button and info lists; the latter two start empty so
 * callers can add directly, while NavList starts null.
 */
using ModuBase;
using DaltaTorMain.Menu;

namespace DaltaTorMain.Quick
{
    // 快捷菜单：页签（Button 快捷按钮、KPI 今日业绩、Warn 提醒），按钮（ID 为页面类名）或信息（ID 为值）
    public class QuickEntityMeta : BaseMeta
    {
        public ItemEntityList NavList { get; set; }
        public ItemEntityList ButtonList { get; set; } = new ItemEntityList();
        public ItemEntityList InfoList { get; set; } = new ItemEntityList();
    }
}
