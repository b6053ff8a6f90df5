/*
 * Models a choice among product combinations offered by one gift plan. The constructor turns each
 * combination into a selectable option with its own SID, and the view marks one option active.
 * GetGiveInfo then turns the active option's products into goods under that plan. The plan passed
 * to the constructor is kept privately so the gift result stays tied to it.
 */
using ModuBase;
using ModuHandleBase;
using System.Linq;
using ModuHandleGive;

namespace DaltaTorGive
{
    /// <summary>
    /// 组合商品元数据
    /// </summary>
    class MealEntityMeta : BaseMeta
    {
        /// <summary>
        /// 规格名称
        /// </summary>
        public string PrefName { get; set; }
        /// <summary>
        /// 规格选项列表
        /// </summary>
        public BaseMetaList<MealItemMeta> ItemList { get; set; }

        /// <summary>
        /// 赠品信息
        /// </summary>
        private GivePlanMeta GivePlan = null;

        /// <summary>
        /// 初始化组合商品赠送元数据
        /// </summary>
        public MealEntityMeta()
        {
        }

        /// <summary>
        /// 初始化组合商品赠送元数据
        /// </summary>
        /// <param name="Plan">赠品信息</param>
        /// <param name="ProdMeal">组合商品</param>
        public MealEntityMeta(GivePlanMeta Plan, ProdMealList ProdMeal)
        {
            // The plan is kept for GetGiveInfo, and PrefName is copied from it for display.
            GivePlan = Plan;
            PrefName = Plan.PrefName;
            ItemList = new BaseMetaList<MealItemMeta>();
            foreach (ProdMealMeta prod in ProdMeal.each())
            {
                MealItemMeta item = new MealItemMeta();
                // Each option gets a fresh SID so FindItem can find it later, independent of the
                // combination's own data.
                item.SID = sys.GetSID();
                item.ProdMeal = prod;
                ItemList.Add(item);
            }
            // With only one combination there is nothing to choose, so it starts active. With two
            // or more, none is active until IsActive is set from outside.
            if (ItemList.size() == 1) { ItemList.GetTop().IsActive = true; }
        }

        /// <summary>
        /// 读取组合商品选项
        /// </summary>
        /// <param name="SID">SID</param>
        /// <returns>组合商品选项</returns>
        public MealItemMeta FindItem(string SID)
        {
            return ItemList.FindItem(s => s.SID == SID);
        }

        /// <summary>
        /// 读取激活选项
        /// </summary>
        /// <returns>组合商品选项</returns>
        public MealItemMeta GetActiveItem()
        {
            // Takes the first option whose IsActive is set, in list order. Nothing in this class
            // stops several options from being active.
            return ItemList.Where(s => s.IsActive).GetTop();
        }

        /// <summary>
        /// 获取激活项的赠品信息
        /// </summary>
        /// <param name="DepotNo">仓库编码</param>
        /// <returns>赠品信息</returns>
        public GiveInfoMeta GetGiveInfo(string DepotNo)
        {
            // Every product line of the active combination becomes one goods entry at its fixed
            // quantity for the given depot. All of them share this meal's plan.
            MealItemMeta item = GetActiveItem();
            GoodsList aGoods = new GoodsList();
            foreach (var fix in item.ProdMeal.ProdList.each())
            {
                aGoods.Add(GiveOpera.GetGoodsProd(fix.ProdInfo, fix.Num, DepotNo));
            }
            return new GiveInfoMeta(GivePlan, aGoods);
        }


        /// <summary>
        /// 组合商品选项
        /// </summary>
        public class MealItemMeta : BaseMeta
        {
            /// <summary>
            /// SID
            /// </summary>
            public string SID { get; set; }
            /// <summary>
            /// 组合商品
            /// </summary>
            public ProdMealMeta ProdMeal;
            /// <summary>
            /// 是否选中
            /// </summary>
            public bool IsActive { get; set; }
            /// <summary>
            /// 显示组合内容
            /// </summary>
            public string Content
            {
                get
                {
                    // Lists each product as name×quantity joined by a full-width comma. For
                    // example, two lines give "A×2，B×1", with the numbers as formatted by ToStr.
                    return ProdMeal.ProdList.Tovstring(s => s.ProdInfo.ProdName + "×" + s.Num.ToStr()).ToStr("，");
                }
            }
            /// <summary>
            /// 显示商品合计
            /// </summary>
            public double SumAmt
            {
                get
                {
                    // Sums quantity times unit price over the combination. For example, 2 × 3.5
                    // plus 1 × 4 gives 11.
                    return ProdMeal.ProdList.GetSum(s => s.Num * s.ProdInfo.Price);
                }
            }
        }
    }
}
