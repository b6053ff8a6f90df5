/*
 * Handles coupon payment entry. A typed coupon number is added directly to the ticket part of the
 * payment data. Alternatively, a card-login dialog picks a card, and a ticket dialog lists that
 * card's tickets against the order's products. Each ticket chosen there is added in turn. A
 * successful add refreshes the host view, while a failed add shows its error through a toast.
 */
using ModuBase;
using ModuData;
using ModuHandleCard;
using ModuHandleTicket;
using DalsaRio;
using TorteRia;


namespace DaltaTorPay.Edit
{
    // 券支付的券输入
    class TicketEdit : EditBase
    {
        private ConnectManag m_Connect;
        private TicketOpera m_TicketOpera;
        
        protected override void InitData()
        {
            m_Connect = m_PayInter.GetBaseView().m_Connect;
            m_TicketOpera = new TicketOpera(m_Connect);
        }

        /// <summary>
        /// Ignores the mode, so both New and Edit show the same lookup prompt.
        /// </summary>
        protected override void UpEntity(EditEntityMeta Data)
        {
            Data.PayTip = "券编号";
            Data.EnterName = "查找";
        }

        public override bool Enter(string Text)
        {
            // Typed entry always adds exactly one ticket, so it takes the single-ticket branch of
            // AddTicketNo.
            return AddTicketNo(Text, 1);
        }

        public override void ItemClick(string ID, string Slot, string Text)
        {
            if (ID == "QueryTicket")
            {

            }
            else if (ID == "VirtTicket")
            {
                // If the login dialog is cancelled, nothing is added.
                CardLoginBox View = new CardLoginBox();
                if (!View.ShowDialog(m_PayInter.GetBaseView()))
                    return;
                
                CardInfoMeta CardInfo = View.GetCardInfo();
                AddVirtTicket(CardInfo.CardNo);
            }
        }

        private bool AddTicketNo(string TicketNo, int Num)
        {
            // Several copies are only allowed when the number is recognised as a code ticket, with
            // a limit of 1000. The loop stops at the first rejected add, and copies added before
            // it are kept. Any other number must be added one at a time.
            if (Num > 1 && m_TicketOpera.IsTicketNoCode(TicketNo))
            {
                if (Num > 1000)
                    return ToastShow("券张数 不能超过1000张");
                
                for (int i = 0; i < Num; i++)
                {
                    if (!m_PayData.Ticket.AddTicket(TicketNo, out string Err))
                    {
                        return ToastShow(Err);
                    }
                }
            }
            else
            {
                if (Num > 1)
                    return ToastShow("条码券 一次只能添加1张");

                if (!m_PayData.Ticket.AddTicket(TicketNo, out string Err))
                {
                    ToastShow(Err);
                    return false;
                }
            }

            m_PayInter.UpViewData();
            return true;
        }

        /// <summary>
        /// Tickets picked in the dialog are added in list order. The first failure returns the
        /// toast result without refreshing the view.
        /// </summary>
        private bool AddVirtTicket(string CardNo)
        {
            VirtTicketView View = new VirtTicketView(CardNo, m_PayData.Order.GetProdList());
            if (!View.ShowDialog(m_PayInter.GetBaseView()))
                return false;

            TicketInfoList TicketList = View.GetTicketList();
            foreach (TicketInfoMeta TicketInfo in TicketList.each())
            {
                if (!m_PayData.Ticket.AddTicket(TicketInfo.TicketNo, out string Err))
                {
                    return ToastShow(Err);
                }
            }

            m_PayInter.UpViewData();

            return true;
        }
    }
}
