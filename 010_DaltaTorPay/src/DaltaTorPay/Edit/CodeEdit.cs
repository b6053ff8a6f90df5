/*
 * Stores the number typed for this payment type as its other-payment amount, then refreshes the
 * payment view.
 */
namespace DaltaTorPay.Edit
{
    using ModuBase;

    // 其它编码输入        
    class CodeEdit : EditBase
    {
        public override bool Enter(string Text)
        {
            m_PayData.Other.SetOtherAmt(m_PayType.PayNo, BaseExtend.ToDouble(Text));
            m_PayInter.UpViewData();
            return true;
        }
    }
}
