/*
 * Payment lines of one order, with helpers to add a third-party line, spread overpayment back over
 * the lines, and run code payments before saving.
 */
using System;
using ModuBase;
using ModuHandleBase;

namespace ModuHandlePay
{
    public class PayList : BaseMetaList<PayMeta>
    {
        /// <summary>
        /// Null until UpPaySurp has been called.
        /// </summary>
        public double? OrderSum;     //收银窗交来的应付（优惠后），由 UpPaySurp 记下

        // 第三方付款（券、平台）：Extend 为平台数据
        public void AddOtherPay(string PayNo, string PayName, double PayAmt, string PayInfo, smap Extend)
        {
            Add(new PayMeta() { PayNo = PayNo, PayName = PayName, PayAmt = PayAmt, PayInfo = PayInfo, PayType = PayModeType.Other, Extend = Extend });
        }

        // 付款合计高于应付的部分（不找零的溢收）从后往前记入各笔的 PaySurp
        public void UpPaySurp(double OrderSum)
        {
            this.OrderSum = OrderSum;
            // Example: OrderSum 100 with cash 60 then a voucher of 50 gives Surp 10. The voucher
            // gets PaySurp 10 and the cash 0. When the order is underpaid, Surp is negative and
            // Max sets every line to 0.
            double Surp = Math.Round(GetSum(s => s.PayAmt) - OrderSum, 2);
            for (int i = Count - 1; i >= 0; i--)
            {
                this[i].PaySurp = Math.Max(0, Math.Min(Surp, this[i].PayAmt));
                Surp -= this[i].PaySurp;
            }
        }

        // 存单前执行各笔的扫码、第三方支付（CodeInter）；没有 CodeInter 的扫码支付未经平台，不算付过
        public bool RunCodePay(string ExchNo)
        {
            foreach (PayMeta Item in each())
            {
                // A line without CodeInter fails only if its PayNo is a 99xx code type. Lines run
                // in order and stop at the first failure; lines before it have already run.
                if (Item.CodeInter == null ? PayTypeOpera.IsPayCode(Item.PayNo) : !Item.CodeInter.ShowView(new ExchMeta() { ExchNo = ExchNo }, Item)) return false;
            }
            return true;
        }
    }
}
