/*
 * Keeps the member cards used to pay one order, each with its amount, its valid benefits and its
 * score-for-cash options. Cards work against the shared BuyPayMoney: the amount still owed comes
 * from its Order, and removing a card also removes the tickets tagged with that card. GetPayList
 * turns each card into a PayMeta with PayNo "1", which Order reads when totalling payments.
 * VerifPay re-reads balances just before saving.
 */
using System;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleCard;
using ModuHandlePay;

namespace ModuHandleMoney
{
    // 会员卡支付：每张卡扣卡金额至多为其余额
    public class BuyPayCard
    {
        private BuyPayMoney m_Money;
        private BaseDB m_DB;
        private CardOpera m_CardOpera;
        private CardPayList m_CardList = new CardPayList();

        public BuyPayCard(BuyPayMoney Money, ConnectManag Connect)
        {
            m_Money = Money;
            m_DB = Connect.GetServerDB();
            m_CardOpera = new CardOpera(Connect);
        }

        // 加卡：默认扣 余额 与 待付 中的小者；带上卡未过期的权益、卡种按卡上积分可抵的现（CumulNum 为可抵的倍数）
        public bool AddCard(CardInfoMeta CardInfo, out string Err)
        {
            Err = "";
            // Only the first failure is reported, in this order: duplicate card, the card being
            // topped up in this order, then the shop limit.
            if (m_CardList.FindItem(s => s.CardNo == CardInfo.CardNo) != null) Err = "该卡已添加！";
            else if (m_Money.IncomeCard != null && m_Money.IncomeCard.CardNo == CardInfo.CardNo) Err = "不能用充值的卡支付！";
            else if (m_CardOpera.FilterPayShopLimit(new CardInfoList() { CardInfo }, m_Money.GetShopNo()).size() == 0) Err = "该卡不能在本店支付！";
            if (Err != "") return false;

            // The owed amount is the order sum less every payment so far, cash received and other
            // cards included.
            double Wait = m_Money.Order.GetOrderSum() - m_Money.Order.GetPaySum();
            // For example, a balance of 50 with 80.456 owed rounds to 80.46 and then caps at 50;
            // when payments already exceed the sum, the amount is 0. Only benefits valid today or
            // later are attached.
            m_CardList.Add(new CardPayMeta() { CardInfo = CardInfo, CardNo = CardInfo.CardNo, PayAmt = Math.Max(0, Math.Min(GetPayBalance(CardInfo), Math.Round(Wait, 2))),
                BeneList = new BaseMetaList<BeneTypeInfoMeta>(m_DB.GetSqlQuery("SELECT b.BeneNo AS BeneSID, t.BeneName FROM Card_Bene b JOIN Card_BeneType t ON t.BeneNo = b.BeneNo WHERE b.CardNo = @CardNo AND b.ValidTime >= CURDATE()", new smap("CardNo", CardInfo.CardNo))),
                ScorePay = new BaseMetaList<ScorePayMeta>(m_DB.GetSqlQuery("SELECT Score, PayAmt, FLOOR(@Score / Score) AS CumulNum FROM Card_ScorePay WHERE TypeNo = @TypeNo AND Score <= @Score ORDER BY Score", new smap("Score", CardInfo.Score.ToStr(), "TypeNo", CardInfo.CardType))) });
            return true;
        }

        public void DelCard(string CardNo)
        {
            m_CardList.RemoveWhere(s => s.CardNo == CardNo);
            // Tickets added for this card are tagged with its CardNo, so they leave with it, and
            // the remaining ticket amounts are recomputed.
            m_Money.Ticket.DellTicket(CardNo);
        }

        public CardPayList GetCardList()
        {
            return m_CardList;
        }

        public PayList GetPayList()
        {
            PayList List = new PayList();
            foreach (CardPayMeta Card in m_CardList.each())
            {
                List.Add(new PayMeta() { PayNo = "1", PayName = "卡支付", PayType = PayModeType.Card, PayInfo = Card.CardNo, PayAmt = Card.PayAmt, CardPay = Card });
            }
            return List;
        }

        public double GetPayBalance(CardInfoMeta CardInfo)
        {
            return CardInfo.Balance;
        }

        public void SetCardAmt(string CardNo, double PayAmt)
        {
            CardPayMeta Card = m_CardList.FindItem(s => s.CardNo == CardNo);
            // Unknown card numbers are ignored.
            if (Card != null) Card.PayAmt = Math.Round(PayAmt, 2);
        }

        // 卡的券变动后：卡下已用的券数
        public void UpCardPay(string CardNo)
        {
            CardPayMeta Card = m_CardList.FindItem(s => s.CardNo == CardNo);
            if (Card != null) Card.TicketCount = m_Money.Ticket.QueryTicket(CardNo).size();
        }

        // 权益："-1" 为不使用
        public void SetCardBene(string CardNo, string BeneSID)
        {
            CardPayMeta Card = m_CardList.FindItem(s => s.CardNo == CardNo);
            if (Card != null) Card.BeneSID = BeneSID == "-1" ? "" : BeneSID;
        }

        // 保存前按库中余额再核一次
        public bool VerifPay(out string Err)
        {
            Err = "";
            foreach (CardPayMeta Card in m_CardList.each())
            {
                CardInfoMeta Info = m_CardOpera.GetCardInfo(Card.CardNo);
                // A card no longer found counts as short of balance, and 0.001 absorbs rounding.
                if (Info == null || Card.PayAmt > Info.Balance + 0.001)
                {
                    Err = "卡 " + Card.CardNo + " 余额不足！";
                    return false;
                }
            }
            return true;
        }
    }
}
