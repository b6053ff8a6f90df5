/*
 * Gives the category tree's column map, pairing field names with Chinese captions, name first and
 * then number.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 商品类别
    public static class ProdCateOpera
    {
        public static smap GetCateTreeColumn()
        {
            return new smap("CateName", "类别名称", "CateNo", "类别编号");
        }
    }
}
