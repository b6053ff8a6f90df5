/*
 * Takes cash payment amounts, either typed and format-checked or built by quick-amount buttons
 * added to the cash already entered. Both paths go through SetCashPay, which stores the amount in
 * the cash part of the payment data and refreshes the host view.
 */
using ModuBase;


namespace DaltaTorPay.Edit
{
    // 现金支付金额录入
    class CashEdit : EditBase
    {
        protected override void UpEntity(EditEntityMeta Data)
        {
            if (m_ModeType == ModeType.Edit)
            {
                Data.PayEnter = BaseExtend.ToStr(m_PayInfo.PayAmt);
            }
            
            Data.EnterName = "支付";
        }

        /// <summary>
        /// Empty text passes. With a dot after the first character the limit is 9 characters,
        /// otherwise 7: "12345.67" passes and "12345678" fails. Text longer than two characters
        /// that starts with "00" is rejected before the numeric check.
        /// </summary>
        private bool VerifyAmt(string Value)
        {
            if (Value.Length == 0)
                return true;

            if (Value.IndexOf('.') > 0)
            {
                if (Value.Length > 9)
                    return false;
            }
            else if (Value.Length > 7)
            {
                return false;
            }

            if (Value.Length > 2 && Value[0] == '0' && Value[1] == '0')
                return false;
            else if (!sys.IsNumberic(Value))
                return false;
            else
                return true;
        }

        public override bool Enter(string Text)
        {
            // When validation fails, Enter returns whatever the toast call returns.
            if (!VerifyAmt(Text))
                return ToastShow("金额输入错误");
            else
                return SetCashPay(BaseExtend.ToDouble(Text));
        }

        public override void ItemClick(string ID, string Slot, string Text)
        {
            if (ID == "CashQuick")
            {
                // Quick buttons add to the cash already entered: Text 50, Slot 0 and existing cash
                // 20 give 70.
                double CashPay = BaseExtend.ToDouble(Text) + BaseExtend.ToDouble(Slot) + m_PayData.Cash.GetCashMoney();

                SetCashPay(CashPay);
            }
        }

        private bool SetCashPay(double CashPay)
        {
            // The payment-type check runs only for a positive amount, so zero can always be stored
            // to clear cash.
            if (CashPay > 0)
            {
                if (!m_PayData.Disc.VerifPayType("0", out string Err))
                {
                    ToastShow(Err);
                    return false;
                }
            }

            m_PayData.Cash.SetCashMoney(CashPay);
            m_PayInter.UpViewData();

            return true;
        }
    }
}
