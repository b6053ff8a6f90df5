namespace ModuHandleBuy
{
    // 购买人类别
    public enum BuyUserType
    {
        Guest = 0,      // 散客
        Member = 1,     // 会员
        WxCorp = 1,     // 会员卡登录的会员
    }
}
