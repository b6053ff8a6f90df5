/*
 * Loads a pre-order by SID and drives its pickup: checking it, working out what is still owed and
 * saving the pickup. The constructor reads master and detail once and stamps every detail line
 * with the shop's sale warehouse; all later calls work on these cached objects. Callers run
 * VerifFin, choose a path from GetFinPayAmt and IsFinDisc, and finish with SaveFin on an info
 * built by NewFinInfo.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandlePay;
using CalreZa.Fin;
using ModuInterBuy;
using ModuViewBox;
using TorteRia;
using System.Collections.Generic;
using System.Linq;

namespace CalreZa.Order
{
    internal class PreFinHandle
    {
        private ConnectManag m_Connect;
        private ShopOpera m_ShopOpera;
        private SyemOpera m_SyemOpera;
        private BuyFinOrder m_FinOrder;
        private BuyPreQuery m_PreQuery;
        private BuyExtendOrder m_ExtendOrder;

        /// <summary>
        /// Cached once in the constructor; SaveFin writes these into whatever info it is given.
        /// </summary>
        private PreMasterMeta m_Master;
        private BuyDetailList m_Detail;
        private string m_DeliverUserNo;
        private string m_DepNo;

        public PreFinHandle(ConnectManag Connect, string SID)
        {
            m_Connect = Connect;
            m_ShopOpera = new ShopOpera(Connect);
            m_SyemOpera = new SyemOpera(Connect);
            m_FinOrder = new BuyFinOrder(Connect);
            m_PreQuery = new BuyPreQuery(Connect);
            m_ExtendOrder = new BuyExtendOrder(Config.ShopNo, Connect);

            m_Master = m_PreQuery.GetOrderInfo(SID);
            m_Detail = m_PreQuery.GetOrderDetail<BuyDetailList>(SID);
            m_DepNo = new BuyOpera(Connect).GetSaleDepNo(Config.ShopNo);
            // Every line gets the same warehouse, so an empty result from GetSaleDepNo makes all
            // lines fail the check in VerifFin.
            m_Detail.ForEach(s => s.DepNo = m_DepNo);
        }

        /// <summary>
        /// 返回所属成品仓库
        /// </summary>
        /// <returns></returns>
        public string GetDepNo()
        {
            return m_DepNo;
        }

        /// <summary>
        /// 获取配送费提取
        /// </summary>
        /// <returns></returns>
        public double GetDeliverFee()
        {
            // A zero or negative fee gives 0, and so does a disabled "DeliveryFeePay" setting.
            if (m_Master.DeliverFee <= 0)
                return 0;
            if (!m_SyemOpera.GetConfigBool("DeliveryFeePay")) // 配送费提取
                return 0;
            return m_Master.DeliverFee;
        }

        public FinEntityMeta GetEntity()
        {
            var entity = new FinEntityMeta();
            entity.SetValue(m_Master);
            entity.ItemList = new BaseMetaList<FinEntityMeta.ItemMeta>();
            entity.ItemList.AddRange(m_Detail.ToVmap());
            return entity;
        }

        public double GetConsume()
        {
            return m_Master.Consume;
        }

        public double GetFinPayAmt()
        {
            // Consume 100, PrePayAmt 30 and a fee of 10 give 80. Consume 50 and PrePayAmt 80 give
            // -30, which is clamped to 0; callers treat 0 as nothing to collect.
            var val = m_Master.Consume - m_Master.PrePayAmt;
            val += GetDeliverFee();
            if (val < 0)
                val = 0;
            return val;
        }

        /// <summary>
        /// 是否定金提货
        /// </summary>
        /// <returns></returns>
        public bool IsFinDisc()
        {
            // Returns true only when all three hold: no deposit paid, no whole-order discount SID,
            // and "PreFinDisc" enabled.
            if (m_Master.PrePayAmt != 0) // 现有含定金的提货异常
                return false;
            if (!m_Master.DiscSID.IsNullOrEmpty()) // 有整单折扣
                return false;
            if (!m_SyemOpera.GetConfigBool("PreFinDisc"))
                return false;
            return true;
        }

        /// <summary>
        /// 获取提货信息
        /// </summary>
        public BuyDetailList GetDetail()
        {
            return m_Detail;
        }

        /// <summary>
        /// 获取进销存用的商品
        /// </summary>
        public ProdBuyList GetProdBuyList()
        {
            return m_FinOrder.GetProdBuyList(m_Master, m_Detail);
        }

        /// <summary>
        /// 提货验证
        /// </summary>
        public bool VerifFin(out string Err)
        {
            // A count above zero means at least one line has no warehouse.
            if (m_Detail.Where(s => s.DepNo.IsNullOrEmpty()).size() > 0)
            {
                Err = "请先设置成品仓库";
                return false;
            }

            // Pickup is allowed only at the shop in FinShopNo, and the message names that shop.
            if (m_Master.FinShopNo != Config.ShopNo)
            {
                Err = "该单只能在 " + m_ShopOpera.GetShopName(m_Master.FinShopNo) + " 提货！";
                return false;
            }

            return m_FinOrder.VerifOrder(Config.ShopNo, m_Master.SID, m_Detail, out Err);
        }

        /// <summary>
        /// 设置配送员
        /// </summary>
        /// <param name="UserNo"></param>
        public void SetDeliverUserNo(string UserNo)
        {
            // Read only by NewFinInfo, so set it before building the info.
            m_DeliverUserNo = UserNo;
        }

        public PreFinInfoMeta NewFinInfo()
        {
            var info = new PreFinInfoMeta();
            info.OrderInfo = m_Master;
            info.Detail = m_Detail;
            info.DeliverUserNo = m_DeliverUserNo;
            return info;
        }

        /// <summary>
        /// Replaces OrderInfo and Detail in FinInfo with the cached ones, so callers supply only
        /// extra fields such as PayList. Then it verifies, extends the pickup with PlatformType
        /// "-1" and saves the order, in that order. The first failure stops it and returns its Err.
        /// </summary>
        public bool SaveFin(PreFinInfoMeta FinInfo, out string Err)
        {
            FinInfo.OrderInfo = m_Master;
            FinInfo.Detail = m_Detail;            
            if (!m_FinOrder.VerifOrder(Config.ShopNo, m_Master.SID, m_Detail, out Err))
                return false;

            if (!m_ExtendOrder.Fin(m_Master, new smap("PlatformType", "-1"), ref Err))
                return false;

            if (!m_FinOrder.SaveOrder(FinInfo))
            {
                Err = "保存订单失败！";
                return false;
            }

            return true;
        }
    }
}
