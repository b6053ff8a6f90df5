/*
 * Report settings with defaults. The first Group key serves as the default summary mode, and shops
 * filter on ShopNo.
 */
using ModuBase;
using ModuHandleReport;

namespace ModuServiceReport
{
    // 报表参数：标题、汇总方式（键 → 名称）、查询条件、门店范围
    public class ReportParam
    {
        public string Title = "";
        public smap Group = new smap();
        public MenuWhere Where = new MenuWhere();
        public TreeWhere Tree = new TreeWhere(TreeWhere.ItemType.Shop, "ShopNo");
    }
}
