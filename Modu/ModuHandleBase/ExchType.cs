namespace ModuHandleBase
{
    // 交易类型
    public enum ExchType
    {
        Sale,           // 销售
        Fin,            // 预订提货
        Change,         // 预订（可部分支付）
        CardIncomePay,  // 充值
        Entry,          // 录入（第三方券登记）
        Progress        // 预订进行中（配送）
    }
}
