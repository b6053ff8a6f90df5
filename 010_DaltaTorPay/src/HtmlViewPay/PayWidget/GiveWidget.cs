/*
 * Works out gift plans for the current payment and lets the user pick gifts. GetDiscGive asks
 * GiveCalcu for plans based on the exchange type, the selected discounts and the pay list.
 * GetGiveList opens a selection dialog only when there are plans, and it passes along the first
 * card used in the payment.
 */
using ModuBase;
using ModuHandleGive;
using ModuHandleCard;
using ModuHandleMoney;
using ModuHandleDisc;
using DaltaTorGive;
using ModuClientView;

namespace DaltaTorPay
{
    internal  class GiveWidget
    {
        private IPayWidgetData m_PayInter;
        private ModuHandleMoney.BuyPayMoney m_PayData;
        private GiveCalcu m_GiveCalcu;
        //---------------------------
        public GiveWidget(IPayWidgetData Inter, BuyPayMoney Money)
        {
            this.m_PayInter = Inter;
            this.m_PayData = Money;
            // The calculator uses the base view's connection and the shop of the payment data.
            this.m_GiveCalcu = new GiveCalcu(Inter.GetBaseView().m_Connect, Money.GetShopNo());
        }
        //-----------------------------------
        private GivePlanList GetDiscGive()
        {
            DiscSelectList tDiscList = this.m_PayData.Disc.GetSelectList();
            return this.m_GiveCalcu.GetGivePlan(this.m_PayData.ExchType, tDiscList, this.m_PayData.GetPayList());
        }
        //-----------------------------------
        public bool GetGiveList(out GiveInfoList GiveList)
        {
            GiveList = null;
            GivePlanList tGivePlan = this.GetDiscGive();
            // No plans means success with GiveList left null, so callers must accept a null list.
            if (tGivePlan.size() == 0) return true;
            //--------------------
            CardPayMeta tCard = this.m_PayData.Card.GetCardList().GetTop();
            GiveSelectView tGiveSelect = new GiveSelectView(tGivePlan);
            if (tCard != null)
            {
                // Card info is given to the dialog only when a card is part of the payment; GetTop
                // supplies the first card.
                tGiveSelect.SetCardInfo(tCard.CardInfo);
            }
            // Closing the dialog without confirming returns false, which stops the calling
            // confirmation.
            if (!tGiveSelect.ShowDialog(this.m_PayInter.GetBaseView(),"赠送选择")) return false;
            //--------------------
            GiveList = tGiveSelect.GetGiveList();
            return true;
        }
    }
}
