namespace ModuHandleCard
{
    // 卡种的密码要求（0 = 可不设密码）
    public enum CardPassType
    {
        NotEmpty = 1,   //必须设置密码（未设的卡用时先设）
        Init = 2        //发卡时必须设置密码
    }
}
