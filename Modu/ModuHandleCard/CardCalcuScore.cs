/*
 * Sets the purchase score on the first card in CardList only; with no card nothing is set.
 */
using ModuBase;
using ModuData;
using ModuHandleBuy;
using ModuHandlePay;

namespace ModuHandleCard
{
    // 消费积分：首张卡按其卡种的 Card_TypeInfo.ScoreRate 取（商品金额 − 券抵扣）× 比率，取整
    public class CardCalcuScore
    {
        private CardOpera m_CardOpera;

        public CardCalcuScore(ConnectManag Connect)
        {
            m_CardOpera = new CardOpera(Connect);
        }

        public void SetBuyScore(string ShopNo, CardPayList CardList, PayList PayList, ProdBuyList ProdList)
        {
            CardPayMeta Card = CardList.GetTop();
            if (Card == null) return;
            CardTypeMeta Type = m_CardOpera.CardTypeInfo.GetInfo(Card.CardInfo.CardType);
            // Example: a line total of 100 with 20 paid under PayNo "2" and ScoreRate 0.5 gives
            // Floor(80 × 0.5) = 40; an unknown card type or an amount of 0 or less gives 0.
            double Amt = ProdList.GetSum(s => s.ItemSum) - PayList.Where(s => s.PayNo == "2").GetSum(s => s.PayAmt);
            Card.BuyScore = Type == null || Amt <= 0 ? 0 : System.Math.Floor(Amt * Type.ScoreRate);
        }
    }
}
