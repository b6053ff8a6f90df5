/*
 * Builds one meal entry for each give-plan item that has meal products, then serves three uses:
 * the view reads the entries, VerifSelect checks that every entry has an active choice, and
 * GetGiveData turns each entry into give info for the configured shop's sale depot. SwitchCheck
 * changes the choice inside one entry so that at most one product is active.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleCard;
using ModuConfig;
using ModuHandleGive;

namespace DaltaTorGive
{
    /// <summary>
    /// 组合商品赠送
    /// </summary>
    class MealHandle : IGiveHandleData
    {
        private ConnectManag m_Connect;
        private MealEntityList m_Entity;

        /// <summary>
        /// 初始化组合商品赠送
        /// </summary>
        /// <param name="Connect">连接管理</param>
        /// <param name="GiveList">赠送项列表</param>
        public MealHandle(ConnectManag Connect, GivePlanList GiveList)
        {
            m_Connect = Connect;
            // The entries are built once here and kept in m_Entity.
            m_Entity = NewEntity(GiveList);
        }

        /// <summary>
        /// 构建组合商品赠送元数据
        /// </summary>
        /// <param name="GiveList">赠送项</param>
        private MealEntityList NewEntity(GivePlanList GiveList)
        {
            MealEntityList itemList = new MealEntityList();
            foreach (var item in GiveList.each())
            {
                // Items with a null or empty meal list get no entry, so if no item has one,
                // VerifSelect returns true.
                if (item.ProdMeal == null || item.ProdMeal.size() == 0) continue;
                itemList.Add(new MealEntityMeta(item, item.ProdMeal));
            }
            return itemList;
        }

        /// <summary>
        /// 读取用于赠送的元数据
        /// </summary>
        /// <returns>组合商品赠送元数据</returns>
        public MealEntityList GetViewData()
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
                // The loop stops at the first entry with no active item, and Err is set only in
                // that case.
                if (item.GetActiveItem() == null)
                {
                    Err = "请选择一个组合商品";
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
            // The depot is looked up once per call and used for all entries.
            var depotNo = new ShopOpera(m_Connect).FindSaleDepInfo(Config.ShopNo);
            GiveInfoList giveList = new GiveInfoList();
            foreach (var item in m_Entity.each())
            {
                giveList.Add(item.GetGiveInfo(depotNo));
            }
            return giveList;
        }

        /// <summary>
        /// 切换选中项
        /// </summary>
        /// <param name="Meta">组合商品赠送元数据</param>
        /// <param name="SID">商品SID</param>
        public void SwitchCheck(MealEntityMeta Meta, string SID)
        {
            var prod = Meta.FindItem(SID);
            // An SID not found in the entry leaves every flag as it was.
            if (prod == null) return; 
            foreach (var item in Meta.ItemList.each())
            {
                // Other items are cleared before the toggle, so clicking the active item leaves
                // none active, and clicking another selects only that one.
                if (item != prod) item.IsActive = false;
            }
            prod.IsActive = !prod.IsActive;
        }
    }
}
