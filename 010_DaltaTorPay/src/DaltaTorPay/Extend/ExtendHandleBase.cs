/*
 * Extension handlers collect the extra input that coupon and stored-value card payments need, then
 * fill a PayOtherMeta with amount, info and extra fields. The host view calls InitFrom and
 * SetHtmlView, then InitBind, which needs m_HtmlView already set. It calls SetPayValue before
 * codes are entered, and calls AddPayCode or AddRemedy for each scan or recovered payment.
 * VerifPay must pass before SetPayMeta is read. The coupon handler keeps a list of coupons in its
 * entity and sums them. The card handler holds one card and charges the smaller of its balance and
 * the amount still owed.
 */
using ModuBase;
using ModuHandleMoney;
using ModuInterPay;
using TorteRia;
using System;
using System.Linq;
using System.Drawing;
using ModuViewBox;
using ModuConfig;
using ModuData;
using ModuHandleBase;

namespace DaltaTorPay.Extend
{
    // 支付扩展处理的基类
    abstract class ExtendHandleBase
    {
        protected HtmlViewData m_HtmlView;
        protected PayBaseView m_BaseView;
        /// <summary>
        /// Set through SetPayValue; the card handler reads it when a card is added, so it must be
        /// set before AddPayCode.
        /// </summary>
        protected double WaitPayAmt;          //待支付金额
        public virtual void InitFrom(PayBaseView BaseView) { m_BaseView = BaseView; }

        public abstract Size GetFromSize();

        public abstract void InitBind();

        public virtual void SetHtmlView(HtmlViewData HtmlView) { m_HtmlView = HtmlView; }

        public virtual void UpViewData() { m_HtmlView.RefreshData(); }

        public virtual void ItemClick(string ID, string Slot, string Text) { }

        public virtual bool VerifPay(out string Err) { Err = ""; return true; }

        public abstract void SetPayMeta(PayOtherMeta PayMeta);

        public virtual void SetPayValue(double PayValue) { WaitPayAmt = PayValue; }

        public virtual bool AddPayCode(string Code) { return false; }

        public virtual void AddRemedy(smap Info) { }
    }

    // 美团券支付扩展
    class ExtendHandleMeituan : DaltaTorPay.ExtendHandleBase
    {
        private PayCouponInter m_Inter;
        private SyemOpera m_SyemOpera;
        private CouponEntityMeta m_Entity;
        /// <summary>
        /// Collects the code of every coupon recovered through AddRemedy over the handler's life;
        /// it is de-duplicated only when written into the payment meta.
        /// </summary>
        private vstring m_RemedyCoupon = new vstring();


        public ExtendHandleMeituan(ConnectManag Connect)
        {
            m_Inter = new PayCouponInter(Connect);
            m_SyemOpera = new SyemOpera(Connect);
        }

        public override Size GetFromSize()
        {
            return new Size(800, 600);
        }

        /// <summary>
        /// Creates a fresh coupon entity, so calling this again drops every coupon added before.
        /// </summary>
        public override void InitBind()
        {
            m_Entity = new CouponEntityMeta();
            m_HtmlView.BindData(m_Entity);
            m_HtmlView.SetTemplate(GetType().Assembly, "PayExtendView.Coupon");
        }

        /// <summary>
        /// Works on sums over the whole list, not per coupon. With the setting at 1 and prices 30
        /// and 0, the Price sum of 30 is used. If every price is 0, the Money sum is used instead.
        /// With any other setting, the Money sum is always used.
        /// </summary>
        private double GetCouponAmt(vmap Coupon)
        {
            if (m_SyemOpera.GetConfigInt("CouponMeituanAmt") == 1)
            {
                if (Coupon.GetSum("Price") == 0)
                    return Coupon.GetSum("Money");
                else
                    return Coupon.GetSum("Price");
            }
            else
            {
                return Coupon.GetSum("Money");
            }
        }

        /// <summary>
        /// Each grouped code appears once, with "*Num" added when its Num is above 1. For example,
        /// a Num of 3 for code X gives "X*3", and the entries are joined with commas.
        /// </summary>
        private string GetPayInfo(vstring CodeNo)
        {
            vstring Infos = new vstring();
            vmap map = CodeNo.ToVmap("CodeNo").GroupKay("CodeNo", "", "", "Num", "");
            foreach (var item in map.each())
            {
                if (BaseExtend.ToInt(item["Num"]) > 1)
                {
                    Infos.Add(item["CodeNo"] + "*" + item["Num"]);
                }
                else
                {
                    Infos.Add(item["CodeNo"]);
                }
            }
            return Infos.ToStr(",");
        }

        public override void SetPayMeta(PayOtherMeta PayMeta)
        {
            vmap CouponList = m_Entity.GetItemData();

            // PayDisc is the face value left uncharged. For example, a Money sum of 50 with PayAmt
            // 30 gives a discount of 20. Whenever the Money sum is what gets charged, the discount
            // is 0.
            PayMeta.PayAmt = GetCouponAmt(CouponList);
            PayMeta.PayInfo = GetPayInfo(CouponList.Tovstring("CodeNo"));
            PayMeta.PayDisc = CouponList.GetSum("Money") - PayMeta.PayAmt;
            PayMeta.Extend = new smap("Remedy", m_RemedyCoupon.Distinct().ToStr(","));
        }

        public override bool VerifPay(out string Err)
        {
            Err = "";
            if (m_Entity.ItemList.size() == 0)
            {
                Err = "请先添加券";
                return false;
            }
            return true;
        }

        /// <summary>
        /// When the code is already in the entity, it shows a toast and returns what ToastView.Show
        /// returns instead of true.
        /// </summary>
        private bool VerifyAdd(string CodeNo)
        {
            if (m_Entity.IsExist(CodeNo))
            {
                return ToastView.Show(m_BaseView, "该券已经添加过,不能重复添加！");
            }
            return true;
        }

        private CouponEntityMeta.ItemMeta NewEntityItem(PayCouponInter.CouponMeta Coupon)
        {
            CouponEntityMeta.ItemMeta Item = new CouponEntityMeta.ItemMeta(Coupon);
            Item.CouponID = Coupon.CodeNo;
            Item.Price = Coupon.Price;
            Item.PayAmt = Coupon.Money;
            Item.Title = Coupon.Name;
            // Type codes 1, 2 and 3 map to display labels; any other code gives an empty label.
            Item.Type = new smap("1", "团餐券", "2", "代金券", "3", "次卡").Get(Coupon.Type, "");
            Item.TipInfo = "到期:" + Coupon.EndTime;

            return Item;
        }

        public override bool AddPayCode(string CodeNo)
        {
            if (CodeNo == "") return false;

            // The cap is checked only before the query. One code whose query returns several
            // coupons adds all of them.
            if (m_Entity.ItemList.size() >= 10)
            {
                return ToastView.Show(m_BaseView, "最多只能添加10张券！");
            }

            if (!VerifyAdd(CodeNo)) return false;

            // A null result means the query failed, and the interface's error text is shown to the
            // user.
            PayCouponInter.CouponList LastInfo = m_Inter.QueryCodeInfo(ModuConfig.Config.ShopNo, CodeNo);
            if (LastInfo == null)
            {
                return ToastView.Show(m_BaseView, m_Inter.GetErr());
            }

            foreach (var item in LastInfo.each())
            {
                m_Entity.Add(NewEntityItem(item));
            }

            return true;
        }

        /// <summary>
        /// Recovers an earlier coupon payment by its PayCode. Only the first returned coupon is
        /// checked for duplicates.
        /// </summary>
        public override void AddRemedy(smap Info)
        {
            PayCouponInter.CouponList LastInfo = m_Inter.Remedy(ModuConfig.Config.ShopNo, Info["PayCode"]);
            if (LastInfo == null)
            {
                ToastView.Show(m_BaseView, m_Inter.GetErr());
                return;
            }

            if (!VerifyAdd(LastInfo.GetTop().CodeNo)) return;

            foreach (var Item in LastInfo.each())
            {
                // A recovered coupon with a zero Price or Money takes the recorded PayAmt, so the
                // sums in SetPayMeta still count it.
                if (Item.Price == 0)
                    Item.Price = BaseExtend.ToDouble(Info["PayAmt"]);
                if (Item.Money == 0)
                    Item.Money = BaseExtend.ToDouble(Info["PayAmt"]);
                m_RemedyCoupon.Add(Item.CodeNo);
                m_Entity.Add(NewEntityItem(Item));
            }
        }
    }

    // 有赞卡支付扩展
    class ExtendHandleYouzanCard : DaltaTorPay.ExtendHandleBase
    {
        private ConnectManag m_Connect;
        private PayYouzanCardInter m_Inter;
        private PayYouzanCardInter.UserMeta m_UserInfo;
        private BalanceEntityMeta m_Entity;
        /// <summary>
        /// Empty until AddRemedy succeeds; it is then passed on in the payment meta's extra fields.
        /// </summary>
        private string m_RemedySID = "";
        private double m_CardPayAmt = 0;

        public ExtendHandleYouzanCard(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_Inter = new PayYouzanCardInter(ModuConfig.Config.ShopNo, Connect);
        }

        public override Size GetFromSize()
        {
            return new Size(800, 600);
        }

        public override void InitBind()
        {
            m_Entity = new BalanceEntityMeta();
            m_HtmlView.BindData(m_Entity);
            m_HtmlView.SetTemplate(GetType().Assembly, "PayExtendView.Balance");
        }

        /// <summary>
        /// Reads m_UserInfo directly, so a successful AddPayCode or AddRemedy, checked through
        /// VerifPay, must come first.
        /// </summary>
        public override void SetPayMeta(PayOtherMeta PayMeta)
        {
            PayMeta.PayAmt = m_CardPayAmt;
            PayMeta.PayInfo = m_UserInfo.UserID;
            PayMeta.Extend = new smap("CardNo", m_UserInfo.CardNo, "RemedySID", m_RemedySID);
        }

        public override bool VerifPay(out string Err)
        {
            Err = "";
            if (m_UserInfo == null)
            {
                Err = "请先点查询";
                return false;
            }

            // Stays 0 after a query that found a card with a zero balance, or when nothing is
            // owed.
            if (m_CardPayAmt <= 0)
            {
                Err = "卡余额不足！";
                return false;
            }

            return true;
        }

        private BalanceEntityMeta.ItemMeta NewEntityItem(PayYouzanCardInter.UserMeta UserInfo, double PayAmt)
        {
            BalanceEntityMeta.ItemMeta Item = new BalanceEntityMeta.ItemMeta(UserInfo);

            Item.CardNo = UserInfo.CardNo;
            Item.Mobile = UserInfo.Mobile;
            Item.Balance = UserInfo.Balance;
            Item.PayAmt = PayAmt;

            return Item;
        }

        public override bool AddPayCode(string Code)
        {
            PayYouzanCardInter.UserMeta UserInfo = m_Inter.QueryUserInfo(Code);
            if (UserInfo == null)
                return ToastView.Show(m_BaseView, m_Inter.GetErr());

            // The card pays the smaller of its balance and the amount owed. With 100 owed and a
            // balance of 60, it pays 60. With 40 owed, it pays 40.
            double Balance = UserInfo.Balance;
            if (WaitPayAmt > Balance)
            {
                m_CardPayAmt = Balance;
            } 
            else
            {
                m_CardPayAmt = WaitPayAmt;
            }
            m_UserInfo = UserInfo;
            // Set replaces the single shown card, so a new query overrides the previous card.
            m_Entity.Set(NewEntityItem(UserInfo, m_CardPayAmt));
            return true;
        }

        public override void AddRemedy(smap Info)
        {
            string TradeNo = Info["TradeNo"];

            // Only a Success state lets the recovery go on; any other state shows its error and
            // changes nothing.
            PayExtendStateMeta State = m_Inter.Remedy(TradeNo);
            if (State.State != PayExtendState.Success)
            {
                ToastView.Show(m_BaseView, State.Err);
                return;
            }

            m_RemedySID = Info["TradeNo"];
            m_CardPayAmt = BaseExtend.ToDouble(Info["PayAmt"]);
            m_UserInfo = new PayYouzanCardInter.UserMeta();
            m_UserInfo.Balance = m_CardPayAmt;
            m_UserInfo.CardNo = "Remedy";
            m_UserInfo.UserID = Info["PayCode"];
            m_Entity.Set(NewEntityItem(m_UserInfo, m_CardPayAmt));
        }

    }
}
