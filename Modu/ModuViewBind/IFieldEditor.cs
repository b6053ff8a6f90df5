namespace ModuViewBind
{
    // 按钮编辑器：FieldButtonEdit、QueryViewBind.AddSelectList 弹窗编辑字段值（多为逗号分隔的编号）
    public interface IFieldEditor
    {
        // 弹窗编辑当前值，确定返回新值，取消返回 null
        string ShowEdit(string Value);

        // 值的显示文本
        string GetText(string Value);
    }
}
