/*
 * Bundles a category map, item rows and the field names used to read each row's key and name.
 */
using ModuBase;

namespace ModuControl
{
    // 分类树数据：分类表 + 按分类键归属的项目行
    public class BaseTreeData
    {
        public string CateKay = "Cate";
        public smap CateData = new smap();
        public vmap Data = new vmap();
        public string Kay = "Kay";
        public string Name = "Name";

        // 项目键 → 名称
        public smap GetDisplayMap()
        {
            return Data.Tosmap(Kay, Name);
        }
    }
}
