/*
 * Turns a list of coupons into a saved sale or a saved reservation. InitControl builds a
 * full-style touch HTML dialog and then InitBind wires four click handlers and binds the coupons
 * from the ICodeCoupon implementation. Both confirm handlers share one path: map each coupon to an
 * order line, ask the interface for the payment list, verify the order and save it. HideView(true)
 * closes the dialog after a successful save. The bound coupon list in m_Entity is shared state:
 * delete removes rows from it, and both confirm handlers read it.
 */
using System;
using System.Collections.Generic;
using ModuBase;
using System.Windows.Forms;
using ModuHandleOrder;
using ModuViewBox;
using ModuHandleBase;
using TorteRia;
using ModuHandleBuy;
using ModuDevice;
using ModuHandlePay;
using ModuConfig;
using ModuInterBuy;
using ModuClientView;
using ModuClientControl;
using System.Collections.Concurrent;
using ModuData;
using ModuCloud;
using CalreZa.Code;

namespace CalreZa.Order
{
    /// <summary>
    /// 代金券接口处理
    /// </summary>
    interface ICodeCoupon
    {
        /// <summary>
        /// Called once, in InitBind, to supply the rows shown in the dialog.
        /// </summary>
        CouponEntityList GetCouponList();
        /// <summary>
        /// A null return means failure, with the reason in Err; both confirm handlers then stop and
        /// show "failed" plus Err.
        /// </summary>
        PayList GetPayList(BaseHtmlView View, CouponEntityList Coupon, ProdBuyList ProdList, out String Err);
    }

    /// <summary>
    /// 团餐代金券处理
    /// </summary>
    class CodeFinView : BaseHtmlView
    {
        private TouchHtmlView m_ViewFrom;
        private ProdOpera     m_ProdOpera;
        private ProdPackOpera m_PackOpera;
        private ProdTrackWidget m_TrackWidget;

        /// <summary>
        /// Set by the constructor and read in InitBind, so it must be non-null before InitControl
        /// runs.
        /// </summary>
        private ICodeCoupon m_Inter;
        /// <summary>
        /// Holds the list bound into the view; deletions change it in place, and the confirm
        /// handlers read what remains.
        /// </summary>
        private EntityMeta  m_Entity;
        public CodeFinView(ICodeCoupon Inter)
        {
            m_Inter = Inter;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "退货");
            m_ViewFrom.SetStyle(HtmlDialogStyle.Full);

            // Must run after m_ViewFrom exists, because InitBind calls GetHtmlView on it.
            InitBind();

            SetFromSize(600, 500);

            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_ProdOpera = new ProdOpera(m_Connect);
            m_PackOpera = new ProdPackOpera(m_Connect);
            m_TrackWidget = new ProdTrackWidget(this);

            HtmlViewData Data = m_ViewFrom.GetHtmlView();

            // Each key routes a click to its handler; the delete handler finds its row through
            // Event.Slot.
            Data.Event.AddClick("Del", OnCouponDel);
            Data.Event.AddClick("Pre", OnPreConfirm);
            Data.Event.AddClick("Sale", OnSaleConfirm);
            Data.Event.AddClick("Cancel", OnCancel);

            // 生成 HTML
            m_Entity = new EntityMeta();

            // Bound once here; later list changes appear only after RefreshData.
            m_Entity.ItemList = m_Inter.GetCouponList();

            Data.BindData(m_Entity);
        }

        private ProdBuyMeta GetPackItem(PackInfoMeta PackInfo, Double Price)
        {
            PackProdList PackProd;

            // A Free range pack lets the user choose its contents in a dialog; any other range
            // loads the fixed contents by PackNo.
            if (PackInfo.RangeType == PackRangeType.Free)
            {
                // 自由搭配
                PackSelectView PackSelect = new PackSelectView(PackInfo);
                if (!PackSelect.ShowDialog(this))
                {
                    // Cancelling a dialog yields null, which GetProdList reports as "product does
                    // not exist".
                    return null;
                }
                PackProd = PackSelect.GetPackProd();
            }
            else
            {
                PackProd = m_PackOpera.GetPackProdList(PackInfo.PackNo);
            }

            // 口味处理
            ProdTastItemList ProdTast = new ProdTastItemList();
            // The taste dialog opens only when the chosen contents carry taste options; otherwise
            // ProdTast stays empty.
            if (m_PackOpera.IsExistTast(PackProd))
            {
                TastSelectView TastSelect = new TastSelectView(PackInfo, PackProd);
                if (!TastSelect.ShowDialog(this))
                {
                    return null;
                }
                ProdTast = TastSelect.GetProdTast();
            }

            if (!m_TrackWidget.ExtendTrackInfo(PackProd, 1))
            {
                return null;
            }

            // 插入 预订套餐
            ProdBuyMeta Item = new ProdBuyMeta(PackInfo, PackProd);
            // The coupon amount becomes the unit price of a single pack.
            Item.ItemPrice = Price;
            Item.SetItemCnt(1);
            Item.Tast = ProdTast.GetTastName();     // 券价即成交价，口味只记名称
            return Item;
        }

        private ProdBuyMeta GetBuyItem(String ProdNo, Double Price)
        {
            // A single product is looked up first and a pack second; a number matching neither
            // returns null.
            ProdMeta ProdInfo = m_ProdOpera.FindProdInfo(ProdNo);
            if (ProdInfo != null)
            {
                // Passed by ref, so ProdInfo may be replaced before the line is built.
                if (!m_TrackWidget.ExtendTrackInfo(ref ProdInfo, 1))
                {
                    return null;
                }

                ProdBuyMeta Item = new ProdBuyMeta(ProdInfo);
                Item.ItemCnt = 1;
                // The coupon amount is set as the line sum, not the unit price. For example, a
                // coupon with PayAmt 12.5 gives one item summing to 12.5, whatever the product's
                // own price is.
                Item.ItemSum = Price;
                return Item;
            }

            PackInfoMeta PackInfo = m_PackOpera.FindPackInfo(ProdNo);
            if (PackInfo != null)
            {
                // 套餐
                return GetPackItem(PackInfo, Price);
            }

            return null;
        }

        /// <summary>
        /// All or nothing: the first coupon with an empty ProdNo, or one that cannot be resolved,
        /// aborts with null and an Err naming it. Each coupon adds its own line, so two coupons for
        /// the same product give two lines.
        /// </summary>
        private ProdBuyList GetProdList(CouponEntityList Coupon, out String Err)
        {
            Err = "";
            ProdBuyList List = new ProdBuyList();

            foreach (CouponEntityMeta Item in Coupon.each())
            {
                if (ModuBase.sys.IsNullOrEmpty(Item.ProdNo))
                {
                    Err = "商品 " + Item.Name + " 未映射";
                    return null;
                }

                ProdBuyMeta Buy = GetBuyItem(Item.ProdNo, Item.PayAmt);
                if (Buy == null)
                {
                    Err = "商品 " + Item.Name + "(" + Item.ProdNo + ") 不存在";
                    return null;
                }

                List.Add(Buy);
            }
            return List;
        }
        private class EntityMeta : BaseMeta
        {
            public CouponEntityList ItemList { get; set; }
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void OnCouponDel(string ID, HtmlEventArgs Event)
        {
            // Removes the rows whose ID equals the clicked slot, so no match leaves the list
            // unchanged; the refresh redraws the bound list.
            m_Entity.ItemList.RemoveWhere(s => s.ID == Event.Slot);
            m_ViewFrom.GetHtmlView().RefreshData();
        }

        /// <summary>
        /// 确认提货
        /// </summary>
        private void OnSaleConfirm(string ID, HtmlEventArgs Event)
        {
            // Checked before mapping, because an empty list would otherwise map to an empty order.
            if (m_Entity.ItemList.size() == 0)
            {
                ToastView.Show(this, "券列表不能为空！");
                return;
            }
            String Err;
            ProdBuyList ProdList = GetProdList(m_Entity.ItemList, out Err);
            if (ProdList == null)
            {
                ToastView.Show(this, "提货失败！" + Err);
                return;
            }

            // Err is reused, and GetPayList overwrites it.
            PayList Pay = m_Inter.GetPayList(this, m_Entity.ItemList, ProdList, out Err);
            if (Pay == null)
            {
                ToastView.Show(this, "提货失败！" + Err);
                return;
            }

            BuySaleOrder SaleOrder = new BuySaleOrder(m_Connect);
            SaleInfoMeta SaleInfo = new SaleInfoMeta();

            SaleInfo.SourceType  = BuySourceType.TouchOrder;
            SaleInfo.ProdList = ProdList;
            SaleInfo.PayList = Pay;
            // Verification runs before the save, and its Err is shown without the failure prefix.
            if (!SaleOrder.VerifOrder(Config.ShopNo, SaleInfo, out Err))
            {
                ToastView.Show(this, Err);
                return;
            }

            // The SQL is built from the same SaleInfo that was just verified.
            if (!SaleOrder.ExecyteSQL(SaleOrder.GetSaveSql(Config.ShopNo, SaleInfo)))
            {
                ToastView.Show(this, "保存订单失败");
                return;
            }

            // 销售成功
            HideView(true);
        }

        /// <summary>
        /// 确认预订
        /// </summary>
        private void OnPreConfirm(string ID, HtmlEventArgs Event)
        {
            if (m_Entity.ItemList.size() == 0)
            {
                ToastView.Show(this, "券列表不能为空！");
                return;
            }

            String Err;
            ProdBuyList ProdList = GetProdList(m_Entity.ItemList, out Err);
            if (ProdList == null)
            {
                ToastView.Show(this, "预订失败！" + Err);
                return;
            }

            PayList Pay = m_Inter.GetPayList(this, m_Entity.ItemList, ProdList, out Err);
            if (Pay == null)
            {
                ToastView.Show(this, "预订失败！" + Err);
                return;
            }

            // 获取预约信息
            PreInfoView PreView = new PreInfoView(ProdList, new PreInfoView.DelegatePayCall(s =>
                {
                    return true;
                }));
            // Closing the reservation-info dialog returns without saving, and the coupon list
            // stays as it is.
            if (!PreView.ShowDialog(this, "预订信息"))
            {
                return;
            }
            PreUserMeta UserInfo = PreView.GetPreInfo();

            BuyPreOrder PreOrder = new BuyPreOrder(m_Connect);
            PreInfoMeta PreInfo = new PreInfoMeta();

            // The reservation carries the same lines and payments as a sale, plus the customer
            // details from the dialog.
            PreInfo.ProdList = ProdList;
            PreInfo.PayList = Pay;
            PreInfo.UserInfo = UserInfo;
            if (!PreOrder.VerifOrder(Config.ShopNo, PreInfo, out Err))
            {
                ToastView.Show(this, Err);
                return;
            }

            // The save here uses the same verify-then-save sequence as the sale path, but through
            // BuyPreOrder.
            if (!PreOrder.ExecyteSQL(PreOrder.GetSaveSql(Config.ShopNo, PreInfo)))
            {
                ToastView.Show(this, "保存订单失败");
                return;
            }

            // 预约成功
            HideView(true);
        }

        private void OnCancel(string ID, HtmlEventArgs Event)
        {
            // Closes the dialog with false, so no order is created.
            HideView(false);
        }
    }
}
