namespace ModuHandleCard
{
    // 发卡方式
    public enum CardLaunchType
    {
        Launch,     //新卡号
        Device      //已制好的卡（未发行）
    }
}
