namespace ModuHandleBuy
{
    // 购买人类别
    public enum BuyUserType
    {
        Guest,      // 散客
        Member      // 会员
    }
}
