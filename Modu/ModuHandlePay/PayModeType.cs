namespace ModuHandlePay
{
    // 付款方式的类别：Dict_PayType.PayMode
    public enum PayModeType
    {
        Cash,       // 现金
        Card,       // 会员卡
        Ticket,     // 券
        Other,      // 其它（手输金额）
        ThirdScan   // 扫码
    }
}
