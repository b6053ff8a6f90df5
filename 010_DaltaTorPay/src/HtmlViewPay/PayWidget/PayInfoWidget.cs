/*
 * Shows the list of payments already entered, and lets the user select one to edit, delete one, or
 * apply a manual discount or price change. A PayInfoHandle over the shared BuyPayMoney holds the
 * view data and the selection. Edits and deletes go through the host interface, which then
 * refreshes the other widgets.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuHandleBase;
using ModuHandleMoney;
using ModuHandlePay;
using ModuViewBind;
using ModuViewBox;
using TorteRia;

namespace DaltaTorPay
{
    //付款清单
    internal class PayInfoWidget
    {
        private IPayWidgetData m_PayInter;
        private PayInfoHandle m_Handle;
        //--------------
        public PayInfoWidget(IPayWidgetData Inter, BuyPayMoney Money)
        {
            this.m_PayInter = Inter;
            this.m_Handle = new PayInfoHandle(Money);
        }
        //---------------------------
        public ViewBind GetViewBind()
        {
            ViewBind tViewBind = new ViewBind();
            //----------------
            tViewBind.AddField(new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlView("PayInfoView", OnPayListViewCreate));
            //--------------
            return tViewBind;
        }
        //-------------------------------
        public void OnPayListViewCreate(string kay, HtmlViewData HtmlView)
        {
            // The three click names match actions in the PayInfoView template; the slot in each
            // event carries the row number.
            HtmlView.Event.AddClick("PayItem",OnPayItemClick);
            HtmlView.Event.AddClick("Delete", OnDeleteClick);
            HtmlView.Event.AddClick("ManualDisc", OnManualDisc);
            HtmlView.BindData(m_Handle.GetViewData());
            HtmlView.SetTemplate(GetType().Assembly, "Widget.PayInfoView");
        }
        //---------------------------------
        public void UpViewData()
        {
            HtmlViewData tHtmlView = this.m_PayInter.GetViewFrom().GetHtmlView("PayInfoView");
            // UpData recomputes the handle's data in place before the view redraws from it.
            this.m_Handle.UpData();
            tHtmlView.RefreshData();
        }
        //------------------------
        public string GetSelectPayNo()
        {
            return this.m_Handle.GetSelectPayNo();
        }
        //-----------------------------
        public void SetSelect(PayMeta PayInfo)
        {
            this.m_Handle.SetSelect(PayInfo);
            // Only this view is refreshed, since changing the selection does not change amounts.
            this.m_PayInter.GetViewFrom().GetHtmlView("PayInfoView").RefreshData();
        }
        //--------------------------
        private PayMeta FindPayInfo(int Row)
        {
            // Finds the view row whose Row equals the clicked slot and returns its payment data.
            PayInfoEntityMeta.PayItemMeta tPayItem = this.m_Handle.GetViewData().PayList.FindItem(s => s.Row == Row);
            return tPayItem.PayData;
        }
        //------------------------
        private void OnPayItemClick(string ID,HtmlEventArgs Event)
        {
            // The row is marked selected first, then its payment is loaded into the edit area
            // through the host, and the list is redrawn to show the selection.
            this.m_Handle.SetSelect(Event.Slot.ToInt());
            PayMeta tPayInfo = FindPayInfo(Event.Slot.ToInt());
            this.m_PayInter.PayEdit(tPayInfo);
            this.m_PayInter.GetViewFrom().GetHtmlView("PayInfoView").RefreshData();
        }
        //---------------------
        private void OnDeleteClick(string ID ,HtmlEventArgs Event)
        {
            PayMeta tPayInfo = FindPayInfo(Event.Slot.ToInt());
            // Deleting changes totals, so the host refreshes every part of the screen rather than
            // this list alone.
            this.m_Handle.Delete(tPayInfo);
            this.m_PayInter.UpViewData();
        }
        //--------------------------------------
        private void OnManualDisc(string ID,HtmlEventArgs Event)
        {
            // Either the discount right or the float right is enough to open the dialog; with
            // neither, a toast says there is no manual discount permission.
            if(!Config.Role.GetItemBool("DiscountUse")
                && !Config.Role.GetItemBool("FloatUse"))
            {
                ToastView.Show(this.m_PayInter.GetBaseView(),"没有手动优惠权限");
            }
            else
            {
                // The dialog gets the current order sum as its base amount.
                CustomFloatView tCustomeView = new CustomFloatView(this.m_Handle.GetOrderSum());
                if (!tCustomeView.ShowDialog(this.m_PayInter.GetBaseView())) return;
                CustomFloatView.FloatType tFloatType = tCustomeView.GetFloatType();
                string tValue = tCustomeView.GetFloatValue();
                if (tFloatType == CustomFloatView.FloatType.Float)
                {
                    // A float value is parsed as a number and set as the adjustment amount.
                    m_Handle.SetFloatAmt(tValue.ToDouble());
                }
                else if (tFloatType == CustomFloatView.FloatType.Discount)
                {
                    if (tValue == "")
                    {
                        // An empty discount entry is passed as 100, while an entry such as 88 is
                        // passed as 88.
                        this.m_Handle.SetDiscount(100);
                    }
                    else
                    {
                        this.m_Handle.SetDiscount(tValue.ToInt());
                    }
                }
                // Runs after both kinds of change so the totals and the other widgets update; a
                // cancelled dialog returns earlier without a refresh.
                this.m_PayInter.UpViewData();
            }          
        }
    }
}
