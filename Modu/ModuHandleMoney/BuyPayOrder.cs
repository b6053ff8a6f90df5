/*
 * Works out the amount due and the paid total for the shared BuyPayMoney. Every getter recomputes
 * from the current state and asks Disc for the plan discount each time. Changes to picked plans,
 * the manual rate or the float amount therefore show at once. Cash, Card, Ticket and Other read
 * GetOrderSum and GetPaySum to size their own amounts.
 */
using System;
using ModuBase;
using ModuHandleBuy;
using ModuHandlePay;

namespace ModuHandleMoney
{
    // 应付：商品合计 − 优惠方案 − 手动折扣 − 折让 + 配送费
    public class BuyPayOrder
    {
        private BuyPayMoney m_Money;
        private ProdBuyList m_ProdList;
        private double m_OrderTotal;
        private double m_DeliverFee;
        private int m_Discount = 100;
        private double m_FloatAmt;

        public BuyPayOrder(BuyPayMoney Money)
        {
            m_Money = Money;
        }

        internal void Init(ProdBuyList ProdList, double OrderTotal, double DeliverFee)
        {
            m_ProdList = ProdList;
            m_OrderTotal = OrderTotal;
            m_DeliverFee = DeliverFee;
        }

        internal double GetOrderTotal()
        {
            return m_OrderTotal;
        }

        public ProdBuyList GetProdList()
        {
            return m_ProdList;
        }

        private double GetManualDisc()
        {
            // The manual rate applies after plan discounts; for example, a total of 200 with a
            // plan discount of 20 and a rate of 95 gives 180 × 5 / 100 = 9.
            return Math.Round((m_OrderTotal - m_Money.Disc.GetDiscAmt()) * (100 - m_Discount) / 100, 2);
        }

        // 优惠后的商品金额
        public double GetProdSum()
        {
            // Continuing the example, a float amount of 1 gives a product sum of 200 − 20 − 9 − 1
            // = 170.
            return Math.Round(m_OrderTotal - m_Money.Disc.GetDiscAmt() - GetManualDisc() - m_FloatAmt, 2);
        }

        public double GetOrderSum()
        {
            // The delivery fee is added after all discounts, so no discount reduces it.
            return GetProdSum() + m_DeliverFee;
        }

        // 各笔付款合计（现金按实收）
        public double GetPaySum()
        {
            // Cash counts here in full, change included, which BuyPayCash.GetCashChange relies on
            // to find the excess.
            return Math.Round(m_Money.Cash.GetCashMoney() + m_Money.Card.GetPayList().GetSum(s => s.PayAmt) + m_Money.Ticket.GetPayList().GetSum(s => s.PayAmt) + m_Money.Other.GetPayList().GetSum(s => s.PayAmt), 2);
        }

        public double GetFloatAmt()
        {
            return m_FloatAmt;
        }

        public void SetFloatAmt(double FloatAmt)
        {
            m_FloatAmt = FloatAmt;
        }

        // 手动折扣（百分数，100 为不打折）
        public void SetDiscount(int Discount)
        {
            m_Discount = Discount;
        }

        public bool IsManualDisc()
        {
            return m_Discount != 100 || m_FloatAmt != 0;
        }

        // 卡和不可溢收的付款合计不能高于应付（现金可找零）
        public bool VerifPaySurp()
        {
            PayList List = m_Money.GetPayList();
            // Cash "0", ticket "2" and methods whose type allows surplus are left out; 0.001
            // absorbs rounding.
            double PayAmt = List.Where(s => s.PayNo != "0" && s.PayNo != "2" && !m_Money.Other.IsSurplus(s.PayNo)).GetSum(s => s.PayAmt);
            return PayAmt <= GetOrderSum() + 0.001;
        }

        // 找零之外还有溢收
        public bool IsPaySurplus()
        {
            // Change is taken off first, so paying 100 cash on 85 due is not a surplus.
            return GetPaySum() - m_Money.Cash.GetCashChange() > GetOrderSum() + 0.001;
        }

        public smap GetOrderInfo()
        {
            // OrderDisc is everything taken off the product total: plans, the manual rate and the
            // float amount.
            return new smap("OrderTotal", m_OrderTotal.ToStr(), "OrderDisc", Math.Round(m_OrderTotal - GetProdSum(), 2).ToStr(), "OrderSum", GetOrderSum().ToStr(), "CashChange", m_Money.Cash.GetCashChange().ToStr());
        }
    }
}
