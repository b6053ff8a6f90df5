namespace ModuInterCard
{
    // 卡的读取方式
    public enum CardReadType
    {
        ReadOnly,   //只有卡号，可手输
        AllCode,    //扫码即读卡
        ScanCode,   //允许扫码时扫码即读卡
        ReadWritePwd,   //可读写的密码卡
        通用二维码,
        静态二维码
    }
}
