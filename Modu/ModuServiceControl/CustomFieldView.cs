/*
 * Reads a module's custom fields once, in the constructor, as a key-to-name map. GetView turns
 * each field into a text field on its own tab.
 */
using ModuBase;
using ModuData;
using ModuHandleSyem;
using ModuViewBind;

namespace ModuServiceControl
{
    // 自定义字段：模块的自定义字段作为表单页签与列表列，值存在模块表的同名列
    public class CustomFieldView
    {
        private smap m_Field;

        public CustomFieldView(ConnectManag Connect, CustomModuType Type)
        {
            m_Field = new CustomFieldOpera(Connect).GetCustomField(Type).Tosmap(s => s.FieldKay, s => s.FieldName);
        }

        // 自定义字段：键 → 名称
        public smap GetInter()
        {
            return m_Field;
        }

        public ViewBind GetView()
        {
            ViewBind View = new ViewBind("自定义");
            // The label is the field name, and the bound key is the field key.
            foreach (var Item in m_Field.each()) View.AddField(new FieldEdit(Item.Value, Item.Key));
            return View;
        }
    }
}
