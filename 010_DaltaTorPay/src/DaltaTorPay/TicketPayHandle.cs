/*
 * Shows the tickets currently applied and removes one by its TicketSID, through the Ticket part of
 * the shared BuyPayMoney. The view list is rebuilt on every GetViewData call.
 */
using ModuHandleTicket;
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using ModuViewBind;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleDisc;
using DalsaRio.Markup;
using ModuHandleBuy;

namespace DaltaTorPay {
    //////////////////////////////////////////////////////////////////////////////////////

    // 券支付管理类
    //
    //////////////////////////////////////////////////////////////////////////////////////
    class TicketPayHandle {
        //////////////////////////////////////////////////////////////////////////////////////
        private BuyPayMoney m_PayData;
        //////////////////////////////////////////////////////////////////////////////////////
        public TicketPayHandle(BuyPayMoney Money) {
            m_PayData = Money;
        }

        public TicketEntityList GetViewData() {
            return new TicketEntityList(m_PayData.Ticket.GetTicketList());
        }

        public void TicketDelete(string TicketSID) {
            // Unlike CardPayHandle.TicketDelete, deleting here does not recalculate any card
            // payment.
            m_PayData.Ticket.DellTicket(new smap("TicketSID",TicketSID, "", "", "", "", "", ""));
        }
    }
}
