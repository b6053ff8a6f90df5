namespace ModuHandleOrder
{
    // 单据标记分类（页头按钮组的键，按整数传递；各单据查询自定其值）
    public enum QueryBadgeType
    {
    }
}
