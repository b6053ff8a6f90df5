/*
 * Runs a code or third-party payment for one line; RunCodePay treats false as failure.
 */
using ModuHandleBase;

namespace ModuHandlePay
{
    // 保存单据时执行扫码、第三方支付的界面
    public interface IPayCodeView
    {
        bool ShowView(ExchMeta ExchInfo, PayMeta PayInfo);
    }
}
