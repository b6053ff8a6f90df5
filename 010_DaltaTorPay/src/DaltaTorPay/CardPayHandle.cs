/*
 * Holds the details view for one card payment. SetPayInfo picks the payment, and UpData copies its
 * card data and the tickets tied to that card number into the entity that GetViewData returns.
 * Ticket edits and benefit choices go through the Ticket and Card parts of the shared BuyPayMoney.
 * Ticket changes are followed by UpCardPay so the card's payment is recalculated.
 */
using ModuHandleBuy;
using ModuHandleCard;
using ModuHandleMoney;
using ModuHandlePay;
using ModuHandleTicket;
using DalsaRio;
using ModuViewBind;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleDisc;
using DalsaRio.Markup;

namespace DaltaTorPay {
    //////////////////////////////////////////////////////////////////////////////////////

    // 卡支付管理类
    // 用于显示卡支付的详细用户信息
    //////////////////////////////////////////////////////////////////////////////////////
    class CardPayHandle {
        //////////////////////////////////////////////////////////////////////////////////////
        private BuyPayMoney m_PayData;
        private CardEntityMeta m_Entity;
        private PayMeta m_PayInfo = null;
        //////////////////////////////////////////////////////////////////////////////////////
        public CardPayHandle(BuyPayMoney Money) {
            m_PayData = Money;
            m_Entity = new CardEntityMeta();
        }
        //---------------------------------------
        public void SetPayInfo(PayMeta PayInfo) {
            m_PayInfo = PayInfo;
        }
        public CardEntityMeta GetViewData() {
            return m_Entity;
        }
        // 更新界面数据
        public void UpData() {
            // With no payment selected there is no card number to query, so the entity keeps its
            // previous data.
            if (m_PayInfo == null) return;

            m_Entity.SetPayInfo(m_PayInfo.CardPay);
            m_Entity.TicketList = new TicketEntityList(m_PayData.Ticket.QueryTicket(m_PayInfo.CardPay.CardNo));
        }
        //---------------------------------------
        public void CardDelete(string CardNo) {
            m_PayData.Card.DelCard(CardNo);
        }
        public void TicketDelete(string TicketSID) {
            // The ticket is matched by its TicketSID key. The card payment is then recalculated
            // only when a payment is selected.
            m_PayData.Ticket.DellTicket(new smap("TicketSID", TicketSID, "", "", "", "", "", ""));

            if (m_PayInfo != null) {
                m_PayData.Card.UpCardPay(m_PayInfo.CardPay.CardNo);
            }
        }
        // 编辑卡券
        public TicketInfoList GetTicketList(string CardNo) {
            return m_PayData.Ticket.QueryTicket(CardNo).GetTicketList();
        }
        public void SetTicketList(string CardNo, TicketInfoList TicketList) {
            // Replaces rather than merges: all tickets for the card are removed, and each listed
            // ticket number is re-added under the card number. The Info text from AddTicket is not
            // checked.
            m_PayData.Ticket.DellTicket(CardNo);

            foreach (var cx in TicketList.each()) {
                m_PayData.Ticket.AddTicket(cx.TicketNo, out string Info, CardNo);
            }
            m_PayData.Card.UpCardPay(CardNo);
        }
        //------------ 优惠选择 ----------------
        public smap GetBeneMap() {
            if (m_Entity.PayInfo == null) return new smap();
            if (m_Entity.PayInfo.BeneList == null) return new smap();

            // Maps each benefit SID to its name and adds a "-1" entry labelled as using no
            // benefit. With no pay info or no benefit list, the method above returns an empty map
            // instead.
            return m_Entity.PayInfo.BeneList.Tosmap(s => s.BeneSID, s => s.BeneName).Mixin("-1", "不使用");
        }
        public void SetBeneSID(string BeneSID) {
            m_PayData.Card.SetCardBene(m_Entity.CardNo, BeneSID);
        }
    }
}
