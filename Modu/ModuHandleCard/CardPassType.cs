namespace ModuHandleCard
{
    // 卡种的密码要求（0 = 可不设密码）
    public enum CardPassType
    {
        NotEmpty = 1,   //必须设置密码
        Init = 1        //发卡时必须设置密码
    }
}
