/*
 * The item list starts empty, so LoadPlan can add products right after creating a meal.
 */
using ModuBase;

namespace ModuHandleGive
{
    // 一个组合商品（Give_PlanMeal 同一 MealNo 的行）
    public class ProdMealMeta : BaseMeta
    {
        public string MealNo { get; set; } = "";
        public BaseMetaList<ProdMealItemMeta> ProdList = new BaseMetaList<ProdMealItemMeta>();
    }
}
