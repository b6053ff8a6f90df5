/*
 * Wraps an HtmlContentPopup with template, event and data-source helpers, and passes show, dialog,
 * close and data calls through to them. init must run first, because every other member uses the
 * fields it fills. The popup's result goes from Close to the value Dialog returns.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using ModuControl;
using ModuViewBind;
using ModuBase;
using TorteRia.Extend;

namespace TorteRia
{
    public class HtmlPopupData : IDisposable
    {
        HtmlContentPopup m_PopupView;
        public HtmlPopupTemplate Template;
        public HtmlPopupEvent Event;
        HtmlPopupSource Source;

        /// <summary>
        /// Every helper receives the same popup, so they all act on one view.
        /// </summary>
        public void init(HtmlContentPopup View)
        {
            m_PopupView = View;
            Template = new HtmlPopupTemplate(View);
            Event = new HtmlPopupEvent(View);
            Source = new HtmlPopupSource(View);
        }

        public void SetTemplate(Assembly Assem, string Name)
        {
            Template.Init(Assem, Name);
        }

        public void SetData(smap Info)
        {
            Source.SetData(Info);
        }

        public smap GetData()
        {
            return Source.GetData().GetTop();
        }

        public void BindData(BaseMeta Data)
        {
            Source.BindData(Data);
        }

        public void RefreshData()
        {
            // Clearing the context and then setting the same object back makes the popup see a
            // change and read its bindings again.
            object data = m_PopupView.DataContext;
            m_PopupView.DataContext = null;
            m_PopupView.DataContext = data;
        }

        public void Show(Control Owner, Rectangle Bounds)
        {
            m_PopupView.Show(Owner, Bounds);
        }

        public bool Dialog(Control Owner, Rectangle Bounds)
        {
            // Close(true) ends with OK, which gives true here; Close(false) ends with Cancel,
            // which gives false.
            if (m_PopupView.ShowDialog(Owner, Bounds) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        public void Close(bool ReState)
        {
            if (ReState)
            {
                m_PopupView.Close(DialogResult.OK);
            }
            else
            {
                m_PopupView.Close(DialogResult.Cancel);
            }
        }
        void IDisposable.Dispose()
        {
            // Only the source is disposed; the template and event helpers are left as they are.
            if (Source != null) Source.Dispose();
        }
    }
}
