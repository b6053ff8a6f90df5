/*
 * Holds the discount plans the shop offers and the ones picked for this order. The shop's plans
 * are loaded once, on first use; only plans from that list can be picked, each at most once.
 * GetDiscAmt recomputes every picked plan's amount from the product total each time it runs.
 * BuyPayOrder calls it whenever it prices the order.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleDisc;
using ModuHandlePay;

namespace ModuHandleMoney
{
    // 优惠方案：门店今天可用的方案，选用的按商品合计计算优惠
    public class BuyPayDisc
    {
        private BuyPayMoney m_Money;
        private DiscOpera m_DiscOpera;
        private DiscInfoList m_DiscList;
        private DiscSelectList m_SelectList = new DiscSelectList();

        public BuyPayDisc(BuyPayMoney Money, ConnectManag Connect)
        {
            m_Money = Money;
            m_DiscOpera = new DiscOpera(Connect);
        }

        public DiscInfoList GetDiscList()
        {
            if (m_DiscList == null) m_DiscList = m_DiscOpera.GetDiscList(m_Money.GetShopNo());
            return m_DiscList;
        }

        public DiscSelectList GetSelectList()
        {
            return m_SelectList;
        }

        public void SetSelectList(string PrefNo)
        {
            DiscInfoMeta Info = GetDiscList().FindItem(s => s.PrefNo == PrefNo);
            // An unknown PrefNo, or one already picked, is ignored.
            if (Info == null || m_SelectList.FindItem(s => s.PrefNo == PrefNo) != null) return;
            m_SelectList.Add(new DiscSelectMeta() { PrefNo = Info.PrefNo, PrefName = Info.PrefName, DiscInfo = Info });
        }

        public void DelSelectList(string PrefNo)
        {
            m_SelectList.RemoveWhere(s => s.PrefNo == PrefNo);
        }

        // 各方案的优惠：折扣为 合计 ×（100 − 折扣）%，满减为满起用金额时减 DiscValue
        internal double GetDiscAmt()
        {
            double Total = m_Money.Order.GetOrderTotal();
            foreach (DiscSelectMeta Item in m_SelectList.each())
            {
                DiscInfoMeta Info = Item.DiscInfo;
                // For example, DiscType 0 with DiscValue 90 on a total of 200 gives 20. Any other
                // type takes DiscValue off once Total reaches LeastAmt, capped at Total, so 30 off
                // at 100 gives 30 on 200 and 0 on 80.
                if (Info.DiscType == 0) Item.DiscAmt = Math.Round(Total * (100 - Info.DiscValue) / 100, 2);
                else Item.DiscAmt = Total >= Info.LeastAmt ? Math.Min(Info.DiscValue, Total) : 0;
            }
            // Each plan works on the full product total, not on what earlier plans left, and the
            // stored DiscAmt values are summed.
            return m_SelectList.GetSum(s => s.DiscAmt);
        }

        // 选用的方案限用的付款方式
        public bool VerifPayType(string PayNo, out string Err)
        {
            Err = "";
            foreach (DiscSelectMeta Item in m_SelectList.each())
            {
                // An empty PayType allows every method; the first picked plan that excludes PayNo
                // gives the error, using the type's PayName when the type is known.
                if (Item.DiscInfo.PayType == "" || sys.separ(Item.DiscInfo.PayType, ',').find(PayNo)) continue;
                PayTypeMeta Type = m_Money.Other.GetPayType(PayNo);
                Err = "优惠方案 " + Item.PrefName + " 不能使用 " + (Type == null ? PayNo : Type.PayName) + "！";
                return false;
            }
            return true;
        }

        internal bool VerifLeast(out string Err)
        {
            Err = "";
            // LeastAmt is compared with the product total before any discount.
            DiscSelectMeta Item = m_SelectList.FindItem(s => m_Money.Order.GetOrderTotal() < s.DiscInfo.LeastAmt);
            if (Item != null) Err = "优惠方案 " + Item.PrefName + " 须满 " + Item.DiscInfo.LeastAmt.ToStr() + " 元！";
            return Err == "";
        }
    }
}
