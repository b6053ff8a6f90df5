/*
 * Collects coupons for one payment and turns them into the totals and detail fields of a
 * PayOtherMeta. Codes are looked up through m_Inter and checked against coupons already in
 * m_Entity. Each accepted coupon becomes a view item in the entity that InitBind binds to the HTML
 * template. SetPayMeta then sums the items and joins their fields, and the config value
 * DouyinOrderFin chooses between coupon prices and catalogue prices. InitBind has to run before
 * AddPayCode, AddRemedy, VerifPay or SetPayMeta, because m_Entity is created there.
 */
using System;
using System.Linq;
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleMoney;
using DalsaRio;
using DaltaTorPay.Extend;
using ModuInterPay;
using static ModuInterPay.PayDouyinInter;

namespace DaltaTorPay
{
    internal class ExtendHandleDouyin : ExtendHandleBase
    {
        private ConnectManag m_Connect;
        private PayDouyinInter m_Inter;
        private ProdOpera m_ProdOpera;
        private ProdPackOpera m_PackOpera;
        private SyemOpera m_SyemOpera;
        /// <summary>
        /// Created in InitBind, not in the constructor; it holds the coupons chosen so far and is
        /// the data the template shows.
        /// </summary>
        private CouponEntityMeta m_Entity;

        public ExtendHandleDouyin(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_Inter = new PayDouyinInter(ModuConfig.Config.ShopNo, Connect);
            m_ProdOpera = new ProdOpera(Connect);
            m_PackOpera = new ProdPackOpera(m_Connect);
            m_SyemOpera = new SyemOpera(Connect);
        }

        public override System.Drawing.Size GetFromSize()
        {
            return new System.Drawing.Size(800, 600);
        }

        public override void InitBind()
        {
            m_Entity = new CouponEntityMeta();
            m_HtmlView.BindData(m_Entity);
            m_HtmlView.SetTemplate(GetType().Assembly, "PayExtendView.Coupon");
        }

        /// <summary>
        /// Amount actually charged for one coupon. With DouyinOrderFin = 1 it takes CouponPay and
        /// falls back to Price when CouponPay is 0; with any other value it is Price. Example:
        /// Price 50 and CouponPay 39.9 give 39.9 under 1, and 50 otherwise.
        /// </summary>
        private double GetPayAmt(smap Coupon)
        {
            double Price = Coupon["Price"].ToDouble();
            double PayAmt = Coupon["CouponPay"].ToDouble();
            if (m_SyemOpera.GetConfigInt("DouyinOrderFin") == 1)
            {
                if (PayAmt == 0) return Price;
                else return PayAmt;
            }
            else
            {
                return Price;
            }
        }

        /// <summary>
        /// Full value of the goods behind a coupon, used as the base for the discount. Under
        /// DouyinOrderFin = 1 it tries the product price for ProdNo, then the pack price, and only
        /// then the coupon Price; otherwise it is the coupon Price.
        /// </summary>
        private double GetProdAmt(smap Coupon)
        {
            string ProdNo = Coupon["ProdNo"];
            double Price = Coupon["Price"].ToDouble();
            if (m_SyemOpera.GetConfigInt("DouyinOrderFin") == 1)
            {
                var ProdInfo = m_ProdOpera.FindProdInfo(ProdNo);
                if (ProdInfo != null) return ProdInfo.Price;
                var PackInfo = m_PackOpera.FindPackInfo(ProdNo);
                if (PackInfo != null) return PackInfo.Price;
                return Price;
            }
            else
            {
                return Price;
            }
        }

        public override void SetPayMeta(PayOtherMeta PayMeta)
        {
            // Each Extend field joins one column of all items with commas in item order, so the
            // n-th entry of every field belongs to the same coupon.
            vmap EntityData = m_Entity.GetItemData();
            smap Extend = new smap();
            Extend.Add("Num", EntityData.size());
            Extend.Add("Type", EntityData.Tovstring("Type").ToStr(","));
            Extend.Add("Verify", EntityData.Tovstring("VerifyToken").ToStr(","));
            Extend.Add("Code", EntityData.Tovstring("EncryptedCode").ToStr(","));
            Extend.Add("Price", EntityData.Tovstring("Price").ToStr(","));
            Extend.Add("TimeNum", EntityData.Tovstring("TimeNum").ToStr(","));
            PayMeta.PayAmt = EntityData.GetSum(s => GetPayAmt(s));
            // Discount is goods value minus amount paid. Example: two coupons whose product costs
            // 60 and whose CouponPay is 40 give PayAmt 80 and PayDisc 40; when DouyinOrderFin is
            // not 1 both sums use Price, so PayDisc is 0.
            PayMeta.PayDisc = EntityData.GetSum(s => GetProdAmt(s)) - PayMeta.PayAmt;
            PayMeta.Extend = Extend;
        }

        public override bool VerifPay(out string Err)
        {
            Err = "";
            // At least one coupon must be in the list before the payment can be confirmed.
            if (m_Entity.ItemList.size() == 0)
            {
                Err = "请先添加券";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rejects a coupon whose CouponID is already in the list by showing a toast, and returns
        /// whatever ToastView.Show returns.
        /// </summary>
        private bool VerifyAdd(CouponMeta Coupon)
        {
            if (m_Entity.IsExist(Coupon.CouponID))
            {
                return ModuViewBox.ToastView.Show(m_BaseView, "该券已经添加过,不能重复添加！");
            }
            return true;
        }

        private CouponEntityMeta.ItemMeta NewEntityItem(CouponMeta Coupon)
        {
            CouponEntityMeta.ItemMeta Item = new CouponEntityMeta.ItemMeta(Coupon);
            Item.CouponID = Coupon.CouponID;
            Item.Price = Coupon.Price;
            Item.PayAmt = Coupon.CouponPay;
            Item.Title = Coupon.Title;
            // Maps the numeric GrouponType to a display label; a type outside the three keys gets
            // an empty label.
            Item.Type = new smap
            {
                { "1","团餐券"},
                { "2","代金券"},
                { "3","次卡"},
            }.Get(((int)Coupon.GrouponType).ToStr(), "");
            Item.TipInfo = "到期:" + Coupon.ExpireTime;
            return Item;
        }

        public override bool AddPayCode(string CodeNo)
        {
            if (CodeNo == "") return false;
            var Coupons = m_Inter.QueryPrepare(CodeNo);
            if (Coupons == null)
            {
                return ModuViewBox.ToastView.Show(m_BaseView, m_Inter.GetErr());
            }
            // Every returned coupon is checked before any is added, so one duplicate stops the
            // whole code and nothing from it is added.
            foreach (var Coupon in Coupons.each())
            {
                if (!VerifyAdd(Coupon)) return false;
            }
            // When any coupon is a BarterTicket, the user picks how many uses to redeem, from 1 up
            // to the number of coupons returned, and only that many are added from the front of
            // the list. Example: 3 coupons give choices 1 to 3; choosing 2 adds Coupons[0] and
            // Coupons[1].
            if (Coupons.Where(s => s.GrouponType == GrouponType.BarterTicket).size() > 0)
            {
                smap blist = new smap();
                for (int i = 0; i < Coupons.size(); i++)
                {
                    blist.Add((i + 1).ToStr(), (i + 1).ToStr() + " 次");
                }
                var bbox = new SelectBox(blist);
                if (!bbox.ShowDialog(m_BaseView, "核销次数")) return false;
                var bnum = bbox.GetSelect().ToInt();
                // The second bound keeps the loop inside the list even if the selected number is
                // larger than its size.
                for (int i = 0; i < bnum && i < Coupons.size(); i++)
                {
                    m_Entity.Add(NewEntityItem(Coupons[i]));
                }
            }
            else
            {
                foreach (var Coupon in Coupons.each())
                {
                    m_Entity.Add(NewEntityItem(Coupon));
                }
            }
            return true;
        }

        public override void AddRemedy(smap Info)
        {
            // Re-fetches a coupon from an earlier trade using the TradeNo and PayCode keys of
            // Info; the coupon then goes through the same duplicate check as a scanned code.
            CouponMeta Coupon = m_Inter.Remedy(Info["TradeNo"], Info["PayCode"]);
            if (Coupon == null)
            {
                ModuViewBox.ToastView.Show(m_BaseView, m_Inter.GetErr());
                return;
            }
            if (!VerifyAdd(Coupon)) return;
            m_Entity.Add(NewEntityItem(Coupon));
        }
    }
}
