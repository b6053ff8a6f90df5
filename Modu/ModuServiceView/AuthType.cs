namespace ModuServiceView
{
    // 菜单项附加权限
    public enum AuthType
    {
        Check,      // 审核
        Update,     // 修改
        Confirm     // 确认
    }
}
