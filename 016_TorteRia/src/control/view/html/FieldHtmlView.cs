/*
 * Form-layout field that hosts an HtmlContentControl. CreateField wraps the control in an
 * HtmlViewData and lets the creation callback configure it. If no HTML template is set by then, it
 * loads a default one. It stores the wrapper in the control's Tag so the data methods can find it.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ModuControl;
using ModuViewBind;
using ModuBase;

namespace TorteRia
{
    public class FieldHtmlView : FieldBind
    {//带Html控件的绑定域，用于表单布局中显示Html内容的字段

        /// <summary>
        /// Receives the field key and the new wrapper before the default template is chosen.
        /// </summary>
        public delegate void DelegateCreateEvent(string kay, HtmlViewData HtmlView);
        DelegateCreateEvent OnCreate = null;

        public FieldHtmlView(string name, string kay)
        {
            Name = name;
            Kay = kay;
            NoData = true;
        }

        public FieldHtmlView(string name, string kay, DelegateCreateEvent Call)
        {
            Name = name;
            Kay = kay;
            NoData = true;
            OnCreate = Call;
        }

        public FieldHtmlView(string kay, DelegateCreateEvent Call)
        {
            Name = "";
            Kay = kay;
            NoData = true;
            OnCreate = Call;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            HtmlContentControl Control = new HtmlContentControl();
            HtmlViewData data = new HtmlViewData();
            data.init(Control);
            AddDispose(data);
            if (OnCreate != null) OnCreate(Kay, data);
            LayoutBind.ViewAssem Assem = Bind.GetAssem();
            // An HTML template set in the callback wins. Otherwise the name is the last
            // '.'-separated piece of the assembly name, followed by '.' and the key.
            if (Assem != null && !data.Template.IsHtml())
            {
                string name = sys.separ(Assem.FullName, '.', 0).GetLast() + "." + Kay;
                data.SetTemplate(Assem.Assem, name);
            }
            Control.Tag = data;
            return Control;
        }

        /// <summary>
        /// Single-record data goes to the wrapper's SetData, which fills both the source and the
        /// mapped controls.
        /// </summary>
        public override void SetControlData(LayoutBind Bind, Control control, smap data)
        {
            HtmlViewData obj = control.Tag as HtmlViewData;
            obj.SetData(data);
        }

        public override smap GetControlData(LayoutBind Bind, Control control)
        {
            HtmlViewData obj = control.Tag as HtmlViewData;
            return obj.GetData();
        }
    }
}
