/*
 * Shows the available pay types and starts a payment when one is clicked. Clicking the Add item
 * opens a popup of further pay types; any chosen type is checked by VerifAdd. Extended pay types
 * are then handled in a PayExtendView dialog that sets an amount at once, and others go to the
 * host's PayNew to open the edit area.
 */
using ModuBase;
using ModuClientView;
using ModuControl;
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using ModuViewBind;
using ModuViewBox;
using TorteRia;

namespace DaltaTorPay
{
    //支付方式
    internal class PayTypeWidget
    {
        private PayTypeHandle m_Handle;
        private IPayWidgetData m_PayInter;
        public PayTypeWidget(IPayWidgetData Inter, BuyPayMoney Money)
        {
            this.m_PayInter = Inter;
            this.m_Handle = new PayTypeHandle(Money);
        }
        //--------------------
        public ViewBind GetViewBind()
        {
            ViewBind tViewBind = new ViewBind();
            //------------------
            tViewBind.AddField(new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlList("PayTypeList", OnPayTypeListCreate));
            //-------------
            return tViewBind;
        }
        //-------------------
        public void OnPayTypeListCreate(string kay, HtmlListData HtmlList)
        {
            // The data is bound before the template and the click handler are set.
            HtmlList.BindData(this.m_Handle.GetViewData());
            HtmlList.SetTemplate(this.GetType().Assembly, "Widget.PayTypeList");
            HtmlList.SetCallItemClick(OnPayTypeClick);
        }
        //------------------------------
        private void OnPayTypeClick(smap Info)
        {
            // The clicked item's field map is turned into a PayTypeMeta to read PayNo.
            PayTypeMeta tPayType = new PayTypeMeta(Info);
            //---------------------
            if (tPayType.PayNo == "Add")
            {
                // The popup lists the other pay types and is placed at the bottom centre;
                // OnOtherPayAdd runs when it closes.
                SelectBox tView = new SelectBox(this.m_Handle.GetOtherPayList());
                tView.ShowPopup(this.m_PayInter.GetBaseView(),tView.GetShowPoint(PopupLocation.BottomCenter), OnOtherPayAdd);
            }
            else
            {
                AddPayNo(tPayType);
            }
        }
        //-----------------------------
        private void OnOtherPayAdd(BaseHtmlView View,bool ReState)
        {
            // Nothing is added when the popup closed without a selection.
            if (!ReState) return;
            string tSelect = (View as SelectBox).GetSelect();
            // The selected key is turned back into a full PayTypeMeta before adding it.
            AddPayNo(this.m_Handle.GetPayType(tSelect));
        }
        //-------------------------------------
        private bool AddPayNo(PayTypeMeta PayType)
        {
            string tErr;
            if (!this.m_Handle.VerifAdd(PayType.PayNo, out tErr))
            {
                // A rejected type shows the reason, and the method returns whatever ToastView.Show
                // returns.
                return ToastView.Show(this.m_PayInter.GetBaseView(), tErr);
            }
            //-------------------------------
            if (PayTypeOpera.IsPayExtend(PayType.PayNo))
            {
                this.ExtendPay(PayType);
            }
            else
            {
                this.m_PayInter.PayNew(PayType);
            }
            return true;
        }
        //--------------------------------------
        private void ExtendPay(PayTypeMeta PayType)
        {
            string tErr;
            PayOtherMeta tOtherInfo = new PayOtherMeta();
            tOtherInfo.PayNo = PayType.PayNo;
            // The amount still to pay for this type is offered to the dialog as WaitAmt; any
            // message from that lookup is kept and handed to SetOtherAmt later.
            tOtherInfo.WaitAmt = this.m_Handle.GetSurplusAmt(PayType.PayNo, out tErr);
            ///-------
            PayExtendView tPayExtend = new PayExtendView(tOtherInfo);
            // A cancelled dialog leaves the payment unchanged.
            if (!tPayExtend.ShowDialog(this.m_PayInter.GetBaseView(), PayType.PayName)) return;
            //--------------------
            this.m_Handle.SetOtherAmt(tOtherInfo, tErr);
            this.m_PayInter.UpViewData();
        }
        //--------------------------------------
        public void SetFocused(string PayNo)
        {
            // Highlights the list item whose PayNo field matches.
            this.m_PayInter.GetViewFrom().GetHtmlList("PayTypeList").SetItemFocused("PayNo", PayNo);
        }
    }
}
