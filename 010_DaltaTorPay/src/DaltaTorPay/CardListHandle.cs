/*
 * Builds the card-payment list for the view and removes cards. Both go through the Card part of
 * the shared BuyPayMoney passed to the constructor.
 */
using ModuHandleCard;
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using ModuViewBind;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleDisc;
using DalsaRio.Markup;

namespace DaltaTorPay {
    //////////////////////////////////////////////////////////////////////////////////////

    // 卡支付列表管理类
    //
    //////////////////////////////////////////////////////////////////////////////////////
    class CardListHandle {
        //////////////////////////////////////////////////////////////////////////////////////
        private BuyPayMoney m_PayData;
        //////////////////////////////////////////////////////////////////////////////////////
        public CardListHandle(BuyPayMoney Money) {
            m_PayData = Money;
        }

        /// <summary>
        /// Builds a new CardEntityList on every call by wrapping each entry of the current card
        /// list in a CardEntityMeta. The result therefore reflects cards added or removed since the
        /// last call.
        /// </summary>
        public CardEntityList GetViewData() {
            var View = new CardEntityList();

            CardPayList CardList = m_PayData.Card.GetCardList();

            foreach (var cx in CardList.each()) {
                View.Add(new CardEntityMeta(cx));
            }

            return View;
        }

        public void CardDelete(string CardNo) {
            m_PayData.Card.DelCard(CardNo);
        }
    }
}
