/*
 * Ties one checkout together. It owns the Order, Cash, Card, Ticket, Disc and Other parts, and
 * each is built with a back reference so the parts can read one another through it. One of the
 * Init overloads must run first, since Order's product list and totals are set only there. Order
 * works out the amount due from Disc and the paid total from the payment parts, and those parts
 * size their own amounts from these two values. GetPayList merges all payment lines with cash
 * first, and the Verif methods are separate checks run before saving.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCard;
using ModuHandlePay;

namespace ModuHandleMoney
{
    // 支付计算：应付（商品、优惠方案、手动折扣与折让、配送费）与各笔付款（现金、会员卡、券、其它）
    public class BuyPayMoney
    {
        private ConnectManag m_Connect;
        private string m_ShopNo;
        private PreUserMeta m_PreInfo;

        public BuyPayOrder Order;
        public BuyPayCash Cash;
        public BuyPayCard Card;
        public BuyPayTicket Ticket;
        public BuyPayDisc Disc;
        public BuyPayOther Other;

        public CardInfoMeta IncomeCard { get; set; }
        public vstring HidePayList { get; set; }     //收银窗不列的付款方式
        public ExchType ExchType { get; private set; }

        public BuyPayMoney(ConnectManag Connect, string ShopNo)
        {
            m_Connect = Connect;
            m_ShopNo = ShopNo;
            Order = new BuyPayOrder(this);
            Cash = new BuyPayCash(this);
            Card = new BuyPayCard(this, Connect);
            Ticket = new BuyPayTicket(this, Connect);
            Disc = new BuyPayDisc(this, Connect);
            Other = new BuyPayOther(this, Connect);
        }

        // 无商品的收款（充值等）
        public void Init(double OrderSum, ExchType Type)
        {
            ExchType = Type;
            // An empty product list is passed, so readers of the list get no items rather than
            // null.
            Order.Init(new ProdBuyList(), OrderSum, 0);
        }

        public void Init(ProdBuyList ProdList, double DeliverFee, ExchType Type)
        {
            ExchType = Type;
            // The order total is the sum of ItemSum over the products.
            Order.Init(ProdList, ProdList.GetSum(s => s.ItemSum), DeliverFee);
        }

        // 预订：可部分支付
        public void Init(ProdBuyList ProdList, PreUserMeta PreInfo)
        {
            m_PreInfo = PreInfo;
            // Booking orders use ExchType.Change with no delivery fee.
            Init(ProdList, 0, ExchType.Change);
        }

        public string GetShopNo()
        {
            return m_ShopNo;
        }

        public PreUserMeta GetPreInfo()
        {
            return m_PreInfo;
        }

        // 付款会员：首张支付卡
        public CardInfoMeta GetUserInfo()
        {
            CardPayMeta Card = this.Card.GetCardList().GetTop();
            return Card == null ? null : Card.CardInfo;
        }

        public PayList GetPayList()
        {
            PayList List = new PayList();
            List.AddRange(Cash.GetPayList());
            List.AddRange(Card.GetPayList());
            List.AddRange(Ticket.GetPayList());
            List.AddRange(Other.GetPayList());
            return List;
        }

        // 优惠变动后重算券的抵扣
        public void UpPayData()
        {
            // Ticket amounts are stored per ticket and go stale when the amount due changes, so
            // they are recomputed here from the current order sum.
            Ticket.UpPayAmt();
        }

        // 付款方式单笔上限
        public bool VerifLimit(out string Err)
        {
            Err = "";
            foreach (PayTypeMeta Type in Other.GetPayTypeList().each())
            {
                // A limit of 0 or less means no limit; only types outside cash, card and ticket
                // are checked, since GetPayTypeList leaves out "0", "1" and "2".
                if (Type.LimitAmt <= 0) continue;
                double PayAmt = GetPayList().Where(s => s.PayNo == Type.PayNo).GetSum(s => s.PayAmt);
                if (PayAmt > Type.LimitAmt + 0.001)
                {
                    Err = Type.PayName + " 单笔最多支付 " + Type.LimitAmt.ToStr() + " 元！";
                    return false;
                }
            }
            return true;
        }

        // 选用的优惠方案：满足起用金额，付款方式都在方案限用之内
        public bool VerifDisc(out string Err)
        {
            // The minimum amount is checked first, then each payment line against every picked
            // plan's allowed methods.
            if (!Disc.VerifLeast(out Err)) return false;
            foreach (PayMeta Pay in GetPayList().each())
            {
                if (!Disc.VerifPayType(Pay.PayNo, out Err)) return false;
            }
            return true;
        }

        // 互斥的付款方式不能同单
        public bool VerifMutexPay(out string Err)
        {
            Err = "";
            // Each method is checked once against the whole set, which includes the method itself;
            // VerifMutex skips that self pair.
            vstring PayNo = GetPayList().Distinct(s => s.PayNo);
            foreach (string No in PayNo.each())
            {
                if (!Other.VerifMutex(No, PayNo, out Err)) return false;
            }
            return true;
        }

        // 能否加入该付款方式
        public bool VerifAddPayNo(string PayNo, out string Err)
        {
            Err = "";
            // "1" and "2" are the PayNos of card and ticket lines.
            if (ExchType == ExchType.CardIncomePay && (PayNo == "1" || PayNo == "2"))
            {
                Err = "充值不能用" + (PayNo == "1" ? "会员卡" : "券") + "支付！";
                return false;
            }
            return Other.VerifRelated(PayNo, out Err);
        }
    }
}
