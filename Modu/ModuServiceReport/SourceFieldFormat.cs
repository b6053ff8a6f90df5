namespace ModuServiceReport
{
    // 列格式：DateTime1 为日期 yyyy-MM-dd
    public enum SourceFieldFormat
    {
        DateTime1
    }
}
