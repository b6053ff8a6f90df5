namespace ModuControl
{
    // 列规则图标：Diff 为规则列非零时标记
    public enum RuleIconType
    {
        Diff,
    }
}
