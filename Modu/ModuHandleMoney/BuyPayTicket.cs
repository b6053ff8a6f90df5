/*
 * Keeps the tickets used to pay one order and spreads the amount due across them. AddTicket checks
 * that the ticket exists and is not a duplicate, the ticket rules for shop and products, and
 * whether the picked discount plans allow ticket payment. It then gives the ticket a fresh
 * TicketSID. After every add or removal, and when BuyPayMoney.UpPayData is called, UpPayAmt
 * recomputes each ticket's amount in list order.
 */
using System;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandlePay;
using ModuHandleTicket;

namespace ModuHandleMoney
{
    // 券支付：现金券抵面值（至多抵到应付为止），折扣券抵 剩余应付 ×（100 − 折扣）%
    public class BuyPayTicket
    {
        private BuyPayMoney m_Money;
        private TicketOpera m_TicketOpera;
        private TicketVerif m_TicketVerif;
        private TicketPayList m_TicketList = new TicketPayList();

        public BuyPayTicket(BuyPayMoney Money, ConnectManag Connect)
        {
            m_Money = Money;
            m_TicketOpera = new TicketOpera(Connect);
            m_TicketVerif = new TicketVerif(Connect);
        }

        public bool AddTicket(string TicketNo, out string Err)
        {
            return AddTicket(TicketNo, out Err, "");
        }

        // CardNo：电子券所属的支付卡
        public bool AddTicket(string TicketNo, out string Err, string CardNo)
        {
            Err = "";
            TicketInfoMeta Info = m_TicketOpera.GetTicketInfo(TicketNo);
            if (Info == null) Err = "券 " + TicketNo + " 不存在！";
            else if (m_TicketList.FindItem(s => s.TicketNo == TicketNo) != null) Err = "券 " + TicketNo + " 已添加！";
            // A missing or duplicate ticket stops here, so VerifTicketPay runs only for a found,
            // new ticket.
            if (Err != "" || !m_TicketVerif.VerifTicketPay(Info, m_Money.GetShopNo(), out Err)) return false;
            // Product rules are checked only when the order has products, so orders set up through
            // the amount-only Init skip them.
            if (m_Money.Order.GetProdList().size() > 0 && !m_TicketVerif.VerifTicketProd(Info, m_Money.Order.GetProdList(), out Err)) return false;
            if (!m_Money.Disc.VerifPayType("2", out Err)) return false;

            // The SID, not the ticket number, identifies the entry for removal by
            // DellTicket(smap).
            Info.TicketSID = sys.GetSID();
            m_TicketList.Add(new TicketPayMeta() { TicketInfo = Info, TicketSID = Info.TicketSID, TicketNo = TicketNo, TicketSign = CardNo });
            UpPayAmt();
            return true;
        }

        public void DellTicket(smap Info)
        {
            m_TicketList.RemoveWhere(s => s.TicketSID == Info["TicketSID"]);
            UpPayAmt();
        }

        public void DellTicket(string CardNo)
        {
            // Removes every ticket tagged with CardNo; an empty CardNo removes the tickets added
            // without a card.
            m_TicketList.RemoveWhere(s => s.TicketSign == CardNo);
            UpPayAmt();
        }

        public TicketPayList QueryTicket(string CardNo)
        {
            return m_TicketList.Where<TicketPayList>(s => s.TicketSign == CardNo);
        }

        public TicketPayList GetTicketList()
        {
            return m_TicketList;
        }

        // 券面值高于抵扣
        public bool IsPaySurplus()
        {
            // True when a ticket is worth more than it covers, such as a 50 ticket on 30 due.
            return m_TicketList.GetSum(s => s.FaceAmt) > m_TicketList.GetSum(s => s.PayAmt) + 0.001;
        }

        internal void UpPayAmt()
        {
            double Rest = m_Money.Order.GetOrderSum();
            foreach (TicketPayMeta Item in m_TicketList.each())
            {
                TicketInfoMeta Info = Item.TicketInfo;
                // Tickets are applied in order against what is left: with 100 due, a 30 cash
                // ticket takes 30, then a rate ticket with TakeDisc 90 takes 70 × 10 / 100 = 7,
                // leaving 63.
                if (Info.DiscType == TicketDiscType.Rate) Item.PayAmt = Math.Round(Math.Max(0, Rest) * (100 - Info.TakeDisc) / 100, 2);
                else Item.PayAmt = Math.Max(0, Math.Min(Info.TakeMoney, Rest));
                // For rate tickets the face value equals the amount taken, so only cash tickets
                // can show a surplus.
                Item.FaceAmt = Info.DiscType == TicketDiscType.Rate ? Item.PayAmt : Info.TakeMoney;
                Rest -= Item.PayAmt;
            }
        }

        internal PayList GetPayList()
        {
            PayList List = new PayList();
            foreach (TicketPayMeta Item in m_TicketList.each())
            {
                // Each ticket becomes its own line with PayNo "2".
                List.Add(new PayMeta() { PayNo = "2", PayName = "券支付", PayType = PayModeType.Ticket, PayInfo = Item.TicketNo, PayAmt = Item.PayAmt, TicketPay = Item });
            }
            return List;
        }
    }
}
