namespace ModuHandleCake
{
    // 制作门店的选法：Fixed 规则指定，MinWait 等待最少
    public enum CakeMakeRule
    {
        Fixed = 0,
        MinWait = 1,
    }
}
