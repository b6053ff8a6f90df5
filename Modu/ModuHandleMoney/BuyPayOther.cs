/*
 * Keeps the payment lines other than cash, card and ticket, at most one per PayNo, along with the
 * shop's payment types that govern them. The type list is loaded once, on first use, and serves
 * every lookup of name, mode, surplus, limit and mutual exclusion. Adding a method goes through
 * VerifRelated, which checks the picked discount plans and mutual exclusion against every payment
 * line in BuyPayMoney. GetSurplusAmt suggests how much the new line should take.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandlePay;

namespace ModuHandleMoney
{
    // 其它付款方式（扫码、第三方、手输金额）：每种一笔
    public class BuyPayOther
    {
        private BuyPayMoney m_Money;
        private PayTypeOpera m_PayTypeOpera;
        private PayTypeList m_TypeList;
        private PayList m_PayList = new PayList();

        public BuyPayOther(BuyPayMoney Money, ConnectManag Connect)
        {
            m_Money = Money;
            m_PayTypeOpera = new PayTypeOpera(Connect);
        }

        // 在用的付款方式（含现金、卡、券）
        private PayTypeList GetTypeList()
        {
            if (m_TypeList == null) m_TypeList = m_PayTypeOpera.GetPayTypeList();
            return m_TypeList;
        }

        // 现金、卡、券以外的
        public PayTypeList GetPayTypeList()
        {
            // PayNo "0", "1" and "2" are the cash, card and ticket lines built by the other parts,
            // so they are not offered here.
            return GetTypeList().Where<PayTypeList>(s => !sys.IsIn(s.PayNo, "0", "1", "2"));
        }

        public PayTypeMeta GetPayType(string PayNo)
        {
            return GetTypeList().FindItem(s => s.PayNo == PayNo);
        }

        internal bool IsSurplus(string PayNo)
        {
            PayTypeMeta Type = GetPayType(PayNo);
            // Unknown types never allow surplus.
            return Type != null && Type.IsSurplus;
        }

        // 已加入的：付款方式 → 名称
        public smap GetOtherPayMap()
        {
            return m_PayList.Tosmap(s => s.PayNo, s => s.PayName);
        }

        public void SetOtherAmt(string PayNo, double PayAmt)
        {
            SetOtherAmt(new PayOtherMeta() { PayNo = PayNo, PayAmt = PayAmt });
        }

        // 金额为 0 即删去该笔
        public void SetOtherAmt(PayOtherMeta Other)
        {
            // The old line is removed first, so setting a method again replaces it, and an amount
            // of 0 or less leaves it removed.
            DllOther(Other.PayNo);
            if (Other.PayAmt <= 0) return;
            // A PayNo with no known type keeps the PayNo as its name and PayModeType.Other as its
            // mode.
            PayTypeMeta Type = GetPayType(Other.PayNo);
            m_PayList.Add(new PayMeta()
            {
                PayNo = Other.PayNo,
                PayName = Type == null ? Other.PayNo : Type.PayName,
                PayType = Type == null ? PayModeType.Other : Type.PayMode,
                PayAmt = Math.Round(Other.PayAmt, 2),
                PayInfo = Other.PayInfo,
                PayDisc = Other.PayDisc,
                Extend = Other.Extend
            });
        }

        public void DllOther(string PayNo)
        {
            m_PayList.RemoveWhere(s => s.PayNo == PayNo);
        }

        internal PayList GetPayList()
        {
            return m_PayList;
        }

        // 与已加入的付款方式不互斥，且优惠方案允许
        public bool VerifRelated(string PayNo, out string Err)
        {
            if (!m_Money.Disc.VerifPayType(PayNo, out Err)) return false;
            // The candidate is checked against the distinct PayNos of all lines, cash, card and
            // ticket included.
            return VerifMutex(PayNo, m_Money.GetPayList().Distinct(s => s.PayNo), out Err);
        }

        internal bool VerifMutex(string PayNo, vstring PayList, out string Err)
        {
            Err = "";
            PayTypeMeta Type = GetPayType(PayNo);
            foreach (string No in PayList.each())
            {
                PayTypeMeta Other = GetPayType(No);
                // The pair is skipped when both are the same method or either type is unknown.
                if (No == PayNo || Type == null || Other == null) continue;
                // Exclusion is checked both ways, so listing it on either type is enough: if A
                // lists B, adding B to an order holding A fails, and so does adding A to one
                // holding B.
                if (sys.separ(Type.MutexPay, ',').find(No) || sys.separ(Other.MutexPay, ',').find(PayNo))
                {
                    Err = Type.PayName + " 与 " + Other.PayName + " 不能同时使用！";
                    return false;
                }
            }
            return true;
        }

        // 该付款方式可付的金额：待付（已有该笔时连同其金额，由新的一笔替换）
        public double GetSurplusAmt(string PayNo, out string DllPayNo)
        {
            PayMeta Last = m_PayList.FindItem(s => s.PayNo == PayNo);
            DllPayNo = Last == null ? "" : PayNo;
            // For example, 100 due and 70 paid, including an existing 20 on this method, gives 100
            // − 70 + 20 = 50, and DllPayNo names the line the new one replaces.
            double Wait = m_Money.Order.GetOrderSum() - m_Money.Order.GetPaySum() + (Last == null ? 0 : Last.PayAmt);
            return Math.Max(0, Math.Round(Wait, 2));
        }
    }
}
