/*
 * Manages the product part of a gift. Every product group of every plan becomes a ProdEntityMeta,
 * and the view changes picked quantities through SwitchQty, AddQty and SubQty. VerifSelect checks
 * that each group is fully picked, and GetGiveData converts the picks into gift instructions.
 * Quantities may be fractional, so the quantity methods clamp their steps to the group's remaining
 * amount.
 */
using ModuBase;
using ModuHandleBase;
using ModuHandleCard;
using ModuData;
using ModuConfig;
using ModuHandleGive;

namespace DaltaTorGive
{
    /// <summary>
    /// 商品赠送
    /// </summary>
    class ProdHandle : IGiveHandleData
    {
        private ConnectManag m_Connect;
        /// <summary>
        /// 携带商品赠送项元数据
        /// </summary>
        private ProdEntityList m_Entity;

        /// <summary>
        /// 初始化商品赠送
        /// </summary>
        /// <param name="Connect">连接管理</param>
        /// <param name="GiveList">赠送项列表</param>
        public ProdHandle(ConnectManag Connect, GivePlanList GiveList)
        {
            m_Connect = Connect;
            m_Entity = NewEntity(GiveList);
        }

        /// <summary>
        /// 构建商品赠送元数据
        /// </summary>
        /// <param name="GiveList">赠送项</param>
        private ProdEntityList NewEntity(GivePlanList GiveList)
        {
            ProdEntityList itemList = new ProdEntityList();
            foreach (var item in GiveList.each())
            {
                // Plans without product groups add nothing here.
                if (item.ProdRange == null) continue;
                // 遍历商品组
                foreach (var range in item.ProdRange.each())
                {
                    // Each range of a plan becomes its own entity, so one plan with two groups
                    // yields two entities sharing that plan.
                    itemList.Add(new ProdEntityMeta(item, range));
                }
            }
            return itemList;
        }

        /// <summary>
        /// 读取用于赠送的元数据
        /// </summary>
        /// <returns>商品赠送元数据</returns>
        public ProdEntityList GetViewData()
        { 
            return m_Entity; 
        }

        /// <summary>
        /// 验证可选项是否已经选择
        /// </summary>
        /// <param name="Err">错误信息（出参）</param>
        /// <returns>布尔值</returns>
        bool IGiveHandleData.VerifSelect(out string Err)
        {
            Err = "";
            foreach (var item in m_Entity.each())
            {
                // Each group must have picked exactly its Num, so Num 3 with 2 picked fails. The
                // first mismatch stops the check.
                if (!sys.IsEqual(item.Num, item.CheckCount))
                {
                    Err = "商品数量不匹配";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 读取赠送项
        /// </summary>
        /// <param name="CardInfo">宾客卡信息</param>
        /// <returns>赠送项</returns>
        GiveInfoList IGiveHandleData.GetGiveData(CardInfoMeta CardInfo)
        {
            // The sale depot of the configured shop is looked up once and used for every group's
            // goods.
            var depotNo = new ShopOpera(m_Connect).FindSaleDepInfo(Config.ShopNo);
            GiveInfoList giveList = new GiveInfoList();
            foreach (var item in m_Entity.each())
            {
                giveList.Add(item.GetGiveInfo(depotNo));
            }
            return giveList;
        }

        /// <summary>
        /// 切换商品数量
        /// </summary>
        /// <param name="Meta">商品赠送元数据</param>
        /// <param name="ProdNo">商品编码</param>
        public bool SwitchQty(ProdEntityMeta Meta, string ProdNo)
        {
            // Toggles a product between 0 and a quantity of at most 1. A product already above 1
            // is left unchanged and the call returns false.
            var prod = Meta.FindProd(ProdNo);
            if (prod == null) return false;
            // 已经被激活的商品
            if (prod.Qty > 1) return false;
            // 获取已经选择数量
            double checkQty = Meta.ItemList.GetSum(s => s.Qty); 
            // 切换成未选择状态
            if (prod.Qty > 0)
            {
                // A picked product whose quantity is at most 1 drops back to 0.
                prod.Qty = 0;
                // 切换成选择
            } 
            else if (checkQty < Meta.Num)
            {
                // 如果剩余数量小于1，则设置为剩余数量
                if (Meta.Num - checkQty < 1)
                {
                    // When less than one unit remains, the product takes only the remainder. For
                    // example, Num 2.5 with 2 picked gives 0.5.
                    prod.Qty = Meta.Num - checkQty;
                } else
                {
                    prod.Qty = 1;
                }
            } else
            {
                // The group is already full, so an unpicked product cannot be switched on.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 追加商品数量
        /// </summary>
        /// <param name="Meta">商品赠送元数据</param>
        /// <param name="ProdNo">商品编码</param>
        /// <returns>布尔值</returns>
        public bool AddQty(ProdEntityMeta Meta, string ProdNo)
        {
            // Adds one unit while at least one unit remains, otherwise the fractional remainder.
            // For example, Num 3 with 2.6 picked adds 0.4, and a full group returns false.
            var prod = Meta.FindProd(ProdNo);
            if (prod == null) return false;
            // 计算剩余数量
            double surplus = Meta.Num - Meta.ItemList.GetSum(s => s.Qty);
            if (surplus <= 0) return false;
            // 默认为1
            if (surplus >= 1)
            {
                prod.Qty++;
                // 按比例则默认赠送剩余比例
            } else
            {
                prod.Qty += surplus;
            }
            return true;
        }

        /// <summary>
        /// 减少商品数量
        /// </summary>
        /// <param name="Meta">商品赠送元数据</param>
        /// <param name="ProdNo">商品编码</param>
        /// <returns>布尔值</returns>
        public bool SubQty(ProdEntityMeta Meta, string ProdNo)
        {
            // Removes one unit, or clears the product when it holds 1 or less; for example, 0.4
            // becomes 0 and 2 becomes 1. A product at 0 returns false.
            var prod = Meta.FindProd(ProdNo);
            if (prod == null) return false;
            // 数量为0不足以继续减少
            if (prod.Qty <= 0) return false;
            if (prod.Qty <= 1)
            {
                prod.Qty = 0;
            } else
            {
                prod.Qty--;
            }
            return true;
        }
    }
}
