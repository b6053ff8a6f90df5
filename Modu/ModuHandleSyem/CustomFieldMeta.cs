/*
 * One custom field's key and display name, filled from a row map by SetValue.
 */
using ModuBase;

namespace ModuHandleSyem
{
    // 自定义字段（Syem_CustomField）
    public class CustomFieldMeta : BaseMeta
    {
        public string FieldKay { get; set; } = "";
        public string FieldName { get; set; } = "";

        public CustomFieldMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
