/*
 * Handles member-card payment entry in two modes. In New mode the typed text is resolved to a card
 * through the card-read widget, and the card is added to the payment data before the host view
 * switches to it. In Edit mode the text is an amount charged to the card already tied to the
 * payment. That amount is checked against the card's payable balance before it is stored. After
 * any change the host view is refreshed.
 */
using ModuBase;
using ModuData;
using ModuHandleCard;
using DalsaRio;


namespace DaltaTorPay.Edit
{
    // 卡支付的卡号输入
    using ModuHandlePay;

    class CardEdit : EditBase
    {
        private ConnectManag m_Connect;
        private CardOpera m_CardOpera;
        private CardReadWidget m_CardRead;

        /// <summary>
        /// Runs from EditBase.Init after the host interface is set, so GetBaseView and its
        /// connection are available here.
        /// </summary>
        protected override void InitData()
        {
            m_Connect = m_PayInter.GetBaseView().m_Connect;
            m_CardOpera = new CardOpera(m_Connect);
            m_CardRead = new CardReadWidget(m_PayInter.GetBaseView());
        }

        /// <summary>
        /// Replaces the base captions entirely. New mode leaves the entry empty for a lookup. Edit
        /// mode pre-fills the amount already on this payment.
        /// </summary>
        protected override void UpEntity(EditEntityMeta Data)
        {
            if (m_ModeType == ModeType.New)
            {
                Data.PayTip = "会员码";
                Data.EnterName = "查找";
            }
            else
            {
                Data.PayTip = "卡支付";
                Data.PayEnter = m_PayInfo.PayAmt.ToString();
                Data.EnterName = "下一步";
            }
        }

        public override bool Enter(string Text)
        {
            if (m_ModeType == ModeType.New)
            {
                if (!m_CardRead.FindCardNo(Text, out CardInfoMeta CardInfo))                    //读卡服务处理
                    return false;

                AddCardNo(CardInfo);
            }
            else
            {
                // Negative input is clamped to zero before the balance check.
                double CardPay = ModuBase.BaseExtend.ToDouble(Text);
                if (CardPay < 0)
                    CardPay = 0;

                CardInfoMeta CardInfo = m_PayInfo.CardPay.CardInfo;
                double Balance = m_PayData.Card.GetPayBalance(CardInfo);

                // For example, a payable balance of 80 and an entry of 100 gives the toast and
                // false, and the stored amount stays unchanged.
                if (sys.IsGreaterThan(CardPay, Balance))
                {
                    ToastShow("卡余额不足！");
                    return false;
                }

                m_PayData.Card.SetCardAmt(m_PayInfo.CardPay.CardNo, CardPay);
                m_PayInter.UpViewData();
            }

            return true;
        }

        /// <summary>
        /// A rejected card shows the error and stops. On success the card added last in the pay
        /// list becomes the active one.
        /// </summary>
        private void AddCardNo(CardInfoMeta CardInfo)
        {
            if (!m_PayData.Card.AddCard(CardInfo, out string Err))
            {
                ToastShow(Err); return;
            }

            m_PayInter.UpViewData();
            m_PayInter.SwitchCard(m_PayData.Card.GetPayList().GetLast());
        }
    }
}
