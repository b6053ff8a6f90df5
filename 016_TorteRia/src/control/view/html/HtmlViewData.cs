/*
 * Wraps an HtmlContentControl with template, edit, event, format, control, focus, source, widget
 * and popup helpers, all built by init, which must run first. Data comes in through SetData, which
 * fills both the bound source and the mapped controls. It goes out through GetData or PostEditor
 * after pending edits are posted. Single fields are read and written on a mapped control when one
 * matches the key, and otherwise on the HTML view itself.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using ModuControl;
using ModuViewBind;
using ModuBase;
using TorteRia.Extend;

namespace TorteRia
{
    //Html的数据展示
    public class HtmlViewData : IDisposable
    {
        //附加的参数对象
        public HtmlViewTemplate  Template;
        public HtmlViewEdit Edit;
        public HtmlViewEvent  Event;
        public HtmlViewControl  Control;
        public HtmlViewFormat  Format;
        public HtmlViewFocus  Focus;
        public HtmlViewWidget  Widget;
        public HtmlViewSource  Source;
        public HtmlViewPopup Popup;
        //内部对象
        HtmlContentControl m_HtmlView = null;

        //初始附加参数
        public void init(HtmlContentControl Control)
        {
            m_HtmlView = Control;
            Template = new HtmlViewTemplate(m_HtmlView);
            Edit = new HtmlViewEdit(m_HtmlView);
            Event = new HtmlViewEvent(m_HtmlView);
            Format = new HtmlViewFormat(m_HtmlView);
            this.Control = new HtmlViewControl(m_HtmlView);
            Focus = new HtmlViewFocus(m_HtmlView);
            Source = new HtmlViewSource(m_HtmlView);
            Widget = new HtmlViewWidget(m_HtmlView, this);
            Popup = new HtmlViewPopup(m_HtmlView);
        }

        //设置模板,被FieldHtmlView标签调用
        public void SetTemplate(Assembly Assem, string Name)
        {
            Template.Init(Assem, Name);
        }

        //添加控件,被模板附件调用
        public void AddWidget(IHtmlViewWidget Widget)
        {
            // The widget's parameter is added to the template before the widget initialises itself
            // against this wrapper.
            Template.AddExtend(Widget.GetParam());
            Widget.Init(this);
        }

        //这里只是作为一个入口让绑定默认与控件映射关系.
        public void SetData(smap Info)
        {
            Source.SetData(Info);
            Control.SetData(Info);
        }

        public void BindData(BaseMeta Data)
        {
            Source.BindData(Data);
        }

        public smap GetData()
        {
            // Posting first commits a value that is still being edited, so it appears in the
            // result.
            Edit.PostEditor();
            smap Info = new smap();
            // The result merges the source's top-level values with the values read from the mapped
            // controls, added in that order.
            Info.Add(Source.GetData().GetTop());
            Info.Add(Control.GetData());
            return Info;
        }

        public void SetFieldValue(string Kay, string Value)
        {
            if (sys.IsNullOrEmpty(Kay)) return;
            // A control mapped to the key takes precedence over a field of the same name in the
            // HTML view.
            var control = Control.FindControl(Kay);
            if (control != null)
            {
                ControlData.SetText(control, Value);
            }
            else
            {
                m_HtmlView.SetFieldValue(Kay, Value);
            }
        }

        public string GetFieldValue(string Kay)
        {
            if (sys.IsNullOrEmpty(Kay)) return "";
            var control = Control.FindControl(Kay);
            if (control != null)
            {
                return ControlData.GetText(control);
            }
            else
            {
                object obj = m_HtmlView.GetFieldValue(Kay);
                // A missing field value is returned as "" rather than null.
                if (obj == null) return "";
                return obj.ToString();
            }
        }

        public object GetDataSource()
        {
            return m_HtmlView.DataContext;
        }

        public void RefreshData()
        {
            m_HtmlView.RefreshDataContext();
        }

        public void PostEditor()
        {
            Edit.PostEditor();
            object Data = m_HtmlView.DataContext;
            // A BindingSource is unwrapped so the object beneath it can be checked.
            if (Data is BindingSource) Data = (Data as BindingSource).DataSource;
            if ( Data != null && Data is BaseMeta)
            {
                var form = Control.GetData();
                // Control values are written back only when at least one exists, so an empty form
                // leaves the data unchanged.
                if (form.size() > 0) (Data as BaseMeta).SetValue(form);
            }
        }

        void IDisposable.Dispose()
        {
            if (Source != null) Source.Dispose();
        }
    }
}
