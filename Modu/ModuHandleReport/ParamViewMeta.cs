/*
 * Carries one report request: the view, its tree-scope condition and its query condition.
 */
namespace ModuHandleReport
{
    // 报表参数：视图、范围条件、查询条件
    public class ParamViewMeta
    {
        public MenuView View;
        public TreeWhere Tree;
        public MenuWhere Where;
    }
}
