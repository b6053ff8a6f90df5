namespace ModuInterPay
{
    // 第三方支付的结果
    public enum PayExtendState
    {
        Complete,   // 已完成
        Wait,       // 等待用户
        QueryWait,  // 查询确认中
        Success,    // 补单成功
        Fail        // 失败
    }
}
