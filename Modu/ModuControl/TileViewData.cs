namespace ModuControl
{
    // 磁贴表格数据（触屏页面按键取出，当前没有创建它的字段）
    public class TileViewData
    {
    }
}
