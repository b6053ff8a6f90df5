namespace ModuHandleCard
{
    // 按手机号查卡时的密码校验（0 = 须输入密码）
    public enum CardFindType
    {
        NoPass = 1,         //不校验密码
        DefaultPass = 2     //未设密码的卡不校验
    }
}
