namespace ModuServiceReport
{
    // 合计方式：All 为全部行之和
    public enum SourceSumType
    {
        All
    }
}
