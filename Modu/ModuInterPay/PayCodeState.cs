namespace ModuInterPay
{
    // 扫码支付的结果
    public enum PayCodeState
    {
        Complete,           // 已完成
        PayWait,            // 等待用户输密码
        QueryConfirmWait,   // 查询确认中
        Fail                // 失败
    }
}
