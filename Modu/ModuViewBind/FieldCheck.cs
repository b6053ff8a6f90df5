/*
 * Checkbox field that stores "1" or "0". On load, "1" or "true" in any letter case means checked
 * and anything else means unchecked. Each change of the checked state, including one caused by
 * loading, goes through OnChanged.
 */
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 勾选字段，值 1/0
    public class FieldCheck : FieldBind
    {
        public FieldCheck(string Name, string Kay)
        {
            this.Name = Name;
            this.Kay = Kay;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            CheckBox Check = new CheckBox();
            Check.CheckedChanged += (s, e) => OnChanged(Bind, Check.Checked ? "1" : "0");
            return Check;
        }

        public override void SetControlData(LayoutBind Bind, Control control, smap data)
        {
            if (data.find(Kay)) ((CheckBox)control).Checked = data[Kay] == "1" || data[Kay].ToLower() == "true";
        }

        public override smap GetControlData(LayoutBind Bind, Control control)
        {
            return new smap(Kay, ((CheckBox)control).Checked ? "1" : "0");
        }
    }
}
