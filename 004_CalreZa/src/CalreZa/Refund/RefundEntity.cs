/*
 * Holds the state of a two-step refund: the products of a purchase, the payment and give-away
 * lists, and the current step. Each product's RealityCnt is the count being refunded. Check sets
 * it to what has not yet been refunded, and SumNum, SumAmt, IsCheckAll and each IsChecked are
 * derived from it. StepName gives the button caption for the current step, and IsGive shows
 * whether any give-away entries are present.
 */
using System;
using System.Linq;
using ModuBase;
using ModuHandleBuy;
using ModuHandleGive;
using ModuHandlePay;
namespace CalreZa.Refund
{
    class RefundEntityMeta : BaseMeta
    {
        public StepType Step { get; set; }

        public Boolean IsProdStep { get { return Step == StepType.Prod; } }

        /// <summary>
        /// True only when no product has a RealityCnt of 0, which also makes it true for an empty
        /// product list.
        /// </summary>
        public Boolean IsCheckAll { get { return ProdList.Where(t => !t.IsChecked).size() == 0; } }

        public String StepName
        {
            get
            {
                // Only the product step shows the next-step caption; every other step value shows
                // the confirm caption.
                if (Step == StepType.Prod) return "下一步";
                if (Step == StepType.Confirm) return "确认退款";
                return "确认退款";
            }
        }

        public BaseMetaList<ProdMeta> ProdList { get; set; }

        public PayList PayList { get; set; }

        public GiveDetailList GiveList { get; set; }

        public Boolean IsGive { get { return GiveList != null && GiveList.size() > 0; } }

        public double SumNum { get { return ProdList.GetSum(s => s.RealityCnt); } }

        /// <summary>
        /// The amount is the refunded count times the unit price, so 2 items at 5.5 and 1 at 3 give
        /// 14.
        /// </summary>
        public double SumAmt { get { return ProdList.GetSum(s => s.RealityCnt * s.Price); } } 

        public RefundEntityMeta()
        { 
        }

        public RefundEntityMeta(BaseMetaList<BuyDetailMeta> Detail)
        {
            ProdList = new BaseMetaList<ProdMeta>();
            foreach(var s in Detail.each())
            {
                ProdList.Add(s.GetValue());
            }       
        }

        public enum StepType
        { 
            Prod = 0,
            Confirm = 1
        }

        public class ProdMeta : BuyPartMeta
        {
            public Double ItemSum { get; set; }

            public Boolean IsChecked { get { return RealityCnt != 0; } }

            public void Check()
            {
                // Refunds the remaining count: ItemCnt 5 with RefundCnt 2 sets 3. If more was
                // refunded than bought, the result stops at 0.
                RealityCnt = ItemCnt - RefundCnt;
                if (RealityCnt < 0) RealityCnt = 0;
            }
        }

    }
}
