/*
 * Context-menu icon kinds; Delete is an alias of Del.
 */
namespace ModuControl
{
    // 右键菜单图标
    public enum ContextButtonIcon
    {
        Del,
        Delete = Del,
    }
}
