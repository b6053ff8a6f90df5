namespace ModuHandleCard
{
    // 卡的查找来源
    public enum CardSourceType
    {
        NO,         //手输卡号
        MOBILE,     //手机号
        CODE,       //会员支付码
        READ,       //读卡器或扫码
        Manag       //门店收银台（充值方案的来源）
    }
}
