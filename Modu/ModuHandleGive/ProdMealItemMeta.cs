/*
 * One product and its quantity inside a meal, read from a Give_PlanMeal row.
 */
using ModuBase;
using ModuHandleBase;

namespace ModuHandleGive
{
    // 组合商品中的一个商品
    public class ProdMealItemMeta : BaseMeta
    {
        public ProdMeta ProdInfo;
        public double Num { get; set; }
    }
}
