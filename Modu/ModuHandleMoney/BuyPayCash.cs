/*
 * Holds the cash received and derives the change from the shared order totals.
 */
using System;
using ModuHandlePay;

namespace ModuHandleMoney
{
    // 现金：实收与找零
    public class BuyPayCash
    {
        private BuyPayMoney m_Money;
        private double m_CashMoney;

        public BuyPayCash(BuyPayMoney Money)
        {
            m_Money = Money;
        }

        public double GetCashMoney()
        {
            return m_CashMoney;
        }

        public void SetCashMoney(double CashMoney)
        {
            m_CashMoney = Math.Round(CashMoney, 2);
        }

        // 找零：付款超出应付的部分，至多为现金实收
        public double GetCashChange()
        {
            double Over = m_Money.Order.GetPaySum() - m_Money.Order.GetOrderSum();
            // For example, an order of 85 paid with 100 cash gives an excess of 15 and change of
            // 15; with a card paying 90 and cash 10, the excess is still 15, but change stops at
            // the 10 cash.
            return Math.Round(Math.Max(0, Math.Min(m_CashMoney, Over)), 2);
        }

        internal PayList GetPayList()
        {
            PayList List = new PayList();
            if (m_CashMoney <= 0) return List;
            // PayInfo records the cash received and PayAmt the cash minus change, so 100 received
            // with 15 change pays 85.
            List.Add(new PayMeta() { PayNo = "0", PayName = "现金", PayType = PayModeType.Cash, PayInfo = ModuBase.BaseExtend.ToStr(m_CashMoney), PayAmt = Math.Round(m_CashMoney - GetCashChange(), 2) });
            return List;
        }
    }
}
