/*
 * Row button kinds; Delete is an alias of Del, so both pick the same button.
 */
namespace ModuControl
{
    // 列表行按钮
    public enum ColumnButtonType
    {
        Edit,
        Del,
        Delete = Del,
        More,
        Common,
    }
}
