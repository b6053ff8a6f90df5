namespace ModuHandleBase
{
    // 交易类型
    public enum ExchType
    {
        Sale,           // 销售
        Fin,            // 预订提货
        Change,         // 预订（可部分支付）
        CardIncomePay   // 充值
    }
}
