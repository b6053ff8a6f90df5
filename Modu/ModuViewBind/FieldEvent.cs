/*
 * Carries the layout that raised a field event and a free Tag, which the fields shown fill with a
 * key.
 */
namespace ModuViewBind
{
    // 字段事件：所在排版与附加值（FieldButtonList 为按钮键）
    public class FieldEvent
    {
        public LayoutBind Bind;
        public object Tag;

        public FieldEvent(LayoutBind Bind, object Tag)
        {
            this.Bind = Bind;
            this.Tag = Tag;
        }
    }
}
