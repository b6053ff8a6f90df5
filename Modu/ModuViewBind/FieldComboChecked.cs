/*
 * Multi-select field built on ButtonEditBox. The value is a comma-separated list of keys, edited
 * in a multi-select PopupSelect and shown as the matching names. The option map lives in the box's
 * Tag, so SetFieldData can swap the options on an existing control and UpText re-renders the
 * names.
 */
using System.Windows.Forms;
using ModuBase;
using ModuControl;

namespace ModuViewBind
{
    // 多选下拉：值为逗号分隔的键
    public class FieldComboChecked : FieldBind
    {
        private smap m_Items;

        public FieldComboChecked(string Name, string Kay, smap Items)
        {
            this.Name = Name;
            this.Kay = Kay;
            m_Items = Items;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            // Declared first so that both lambdas can read Edit.Tag when they run.
            ButtonEditBox Edit = null;
            Edit = new ButtonEditBox(Value =>
            {
                smap List = (smap)Edit.Tag;
                using (PopupSelect Form = new PopupSelect(Name, List.ToVmap("Kay", "Name"), new smap("Name", Name), "Kay", true))
                {
                    Form.Value = sys.separ(Value, ',');
                    // When ShowWind returns false, the result is null, which ButtonEditBox treats
                    // as cancel.
                    return Form.ShowWind() ? Form.Value.ToStr(",") : null;
                }
            }, Value => sys.separ(Value, ',').Tosmap(s => s, s => ((smap)Edit.Tag).Get(s, s)).GetValue().ToStr(","));
            // Tag must be set before any value is assigned, because the display lambda reads it. A
            // key with no option shows as itself: "a,x" with options a→Apple displays "Apple,x".
            Edit.Tag = m_Items;
            Edit.ValueChanged += Value => OnChanged(Bind, Value);
            return Edit;
        }

        public override void SetControlData(LayoutBind Bind, Control control, smap data)
        {
            if (data.find(Kay)) ((ButtonEditBox)control).Value = data[Kay];
        }

        public override smap GetControlData(LayoutBind Bind, Control control)
        {
            return new smap(Kay, ((ButtonEditBox)control).Value);
        }

        // 换选项
        public override void SetFieldData(LayoutBind Bind, Control control, smap data)
        {
            // Replaces the options and redraws the names for the unchanged value.
            control.Tag = data;
            ((ButtonEditBox)control).UpText();
        }
    }
}
