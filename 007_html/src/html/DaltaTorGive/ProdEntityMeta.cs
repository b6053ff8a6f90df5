/*
 * Represents one product group of a gift plan as a list of pickable products, each with a chosen
 * quantity. It inherits the group's own fields from ProdRangeMeta, which the constructor copies
 * in, so Num is the total quantity the guest may pick. ProdHandle changes the Qty values and
 * GetGiveInfo turns the picked ones into goods.
 */
using ModuBase;
using ModuHandleBase;
using ModuHandleGive;
using System.Linq;

namespace DaltaTorGive
{
    /// <summary>
    /// 商品实体元数据
    /// </summary>
    class ProdEntityMeta : ProdRangeMeta
    {
        /// <summary>
        /// 商品数量
        /// </summary>
        public double ProdCount
        {
            get
            {
                // Counts the options only when a range was given. An entity built with the
                // parameterless constructor reports 0.
                return ProdRange != null ? ItemList.size() : 0;
            }
        }

        /// <summary>
        /// 已选商品数量
        /// </summary>
        public double CheckCount
        {
            get
            {
                // Total picked quantity across options. For example, quantities 1, 0 and 0.5 give
                // 1.5.
                return ItemList != null ? ItemList.GetSum(s => s.Qty) : 0;
            }
        }

        /// <summary>
        /// 可选项
        /// </summary>
        public BaseMetaList<ProdItemMeta> ItemList { get; set; }

        /// <summary>
        /// 动态可选项过滤
        /// </summary>
        public BaseMetaList<ProdItemMeta> ProdFilter { 
            get 
            {
                // Returns the same list instance as ItemList, unfiltered.
                return ItemList;
            }
        }

        /// <summary>
        /// 商品信息
        /// </summary>
        public class ProdItemMeta : ProdMeta
        {
            /// <summary>
            /// 已选数量
            /// </summary>
            public double Qty { get; set; }

            /// <summary>
            /// 是否激活
            /// </summary>
            public bool IsActive { get { return Qty > 0 ? true : false; } }
        }

        /// <summary>
        /// 商品分组范围
        /// </summary>
        public ProdRangeMeta ProdRange = null;
        /// <summary>
        /// 赠品信息
        /// </summary>
        private GivePlanMeta GivePlan = null;

        /// <summary>
        /// 初始化商品赠送项元数据
        /// </summary>
        public ProdEntityMeta()
        {
        }

        /// <summary>
        /// 初始化商品赠送项元数据
        /// </summary>
        /// <param name="Plan">赠品信息</param>
        /// <param name="Range">商品范围</param>
        public ProdEntityMeta(GivePlanMeta Plan, ProdRangeMeta Range)
        {
            GivePlan = Plan;
            // Copies the range's values into the inherited fields, which is how Num and the other
            // group data become readable on this object.
            base.SetValue(Range.GetValue());
            ProdRange = Range;
            // 构建可选项
            ItemList = new BaseMetaList<ProdItemMeta>();
            foreach (var item in Range.ProdList.each())
            {
                ProdItemMeta prod = new ProdItemMeta();
                // Each product option copies its product values the same way and starts at
                // quantity 0.
                prod.SetValue(item.GetValue());
                ItemList.Add(prod);
            }
            // 只有一个则默认选中
            if (ItemList.size() == 1)
            {
                // The single option gets the whole group quantity, so the group already passes the
                // count check. For example, Num 2 gives Qty 2.
                ItemList.GetTop().Qty = Range.Num;
            }
        }

        /// <summary>
        /// 读取可选商品
        /// </summary>
        /// <param name="ProdNo">商品编码</param>
        /// <returns>可选商品</returns>
        public ProdItemMeta FindProd(string ProdNo)
        {
            // Returns the first option with that product code, if any.
            return ItemList.FindItem(s => s.ProdNo == ProdNo);
        }

        /// <summary>
        /// 转换为赠送商品
        /// </summary>
        /// <param name="DepotNo">仓库编码</param>
        /// <returns>赠送商品</returns>
        public GiveInfoMeta GetGiveInfo(string DepotNo)
        {
            GoodsList aGoods = new GoodsList();
            // Options at quantity 0 produce no goods. The rest become goods for the given depot,
            // grouped under this entity's plan.
            foreach (var item in ItemList.Where(s => s.Qty > 0).each())
            {
                aGoods.Add(GiveOpera.GetGoodsProd(item, item.Qty, DepotNo));
            }
            GiveInfoMeta giveInfo = new GiveInfoMeta(GivePlan, aGoods);
            return giveInfo;
        }
    }
}
