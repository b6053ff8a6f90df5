/*
 * Takes the entered text as a number, stores it as this payment type's other amount, and redraws
 * the payment view.
 */
using ModuBase;

namespace DaltaTorPay.Edit
{
    // 其它支付金额输入
    class OtherEdit : EditBase
    {
        public override bool Enter(string Text)
        {
            m_PayData.Other.SetOtherAmt(m_PayType.PayNo, BaseExtend.ToDouble(Text));
            m_PayInter.UpViewData();
            return true;
        }
    }
}
