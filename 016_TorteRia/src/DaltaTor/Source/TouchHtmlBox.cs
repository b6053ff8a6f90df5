/*
 * Dialog content held in a borderless white DevExpress panel. SetPaneView lays out that panel from
 * a ViewBind through a LayoutHtmlBind, which must happen before any field access or Dispose,
 * because m_LayoutView is null until then. The field getters and setters pass through to that
 * layout. The HTML tile, view and list objects are found through the Tag of the control bound to a
 * field key. SetFieldValue and SetHtmlValue move their work onto the panel's thread when called
 * from another thread.
 */
using ModuBase;
using ModuViewBind;
using System;

namespace TorteRia
{
    public class TouchHtmlBox : TouchHtmlDialog
    {
        private DevExpress.XtraEditors.PanelControl m_PanelView;

        /// <summary>
        /// The object passed to the constructor, handed to the layout through SetAssem.
        /// </summary>
        private Object m_BaseView;
        private LayoutHtmlBind m_LayoutView = null;

        public TouchHtmlBox(Object View)
        {
            m_BaseView = View;
            InitView();
        }

        public TouchHtmlBox(Object View, String Title)
        {
            m_BaseView = View;
            m_Title = Title;
            InitView();
        }

        public TouchHtmlBox(Object View, String Title, DelegateConfirm Call)
        {
            m_BaseView = View;
            m_Title = Title;
            OnConfirm = Call;
            InitView();
        }

        private void InitView()
        {
            m_PanelView = new DevExpress.XtraEditors.PanelControl();
            m_PanelView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            m_PanelView.BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// The panel is the control the base dialog hosts.
        /// </summary>
        protected override System.Windows.Forms.Control GetControl()
        {
            return m_PanelView;
        }

        public override void SetBackColor(String Color)
        {
            // The colour is parsed as an HTML colour string such as "#f5f5f5".
            m_PanelView.BackColor = System.Drawing.ColorTranslator.FromHtml(Color);
        }

        public void SetPaneView(ViewBind View)
        {
            // Each call builds a new layout over the same panel and replaces the reference to the
            // previous one.
            m_LayoutView = new LayoutHtmlBind();
            m_LayoutView.SetAssem(m_BaseView);

            m_LayoutView.Init(m_PanelView, View);
        }

        public LayoutBind GetLayoutBind()
        {
            return m_LayoutView;
        }

        /// <summary>
        /// The list holds only the one layout, so the loops below visit it once. They are written
        /// as searches that take the first non-empty result.
        /// </summary>
        private vector<LayoutBind> GetViewList()
        {
            vector<LayoutBind> ViewList = new vector<LayoutBind>();
            ViewList.Add(m_LayoutView);

            return ViewList;
        }
        
        /// <summary>
        /// An empty string from a layout means the key was not found there, and "" is also the
        /// result when no layout has the field.
        /// </summary>
        public String GetFieldValue(String Kay)
        {
            vector<LayoutBind> ViewList = GetViewList();

            foreach (LayoutBind View in ViewList.each())
            {
                String Result = View.GetFieldValue(Kay);
                if (Result != "") return Result;
            }

            return "";
        }

        public void SetFieldValue(String Kay, String Value)
        {
            // Invoke runs the delegate on the panel's thread and waits until it finishes, so the
            // value is set by the time the call returns.
            if (m_PanelView.InvokeRequired)
            {
                m_PanelView.Invoke(new EventHandler(delegate {

                    vector<LayoutBind> ViewList = GetViewList();

                    foreach (LayoutBind View in ViewList.each())
                    {
                        View.SetFieldValue(Kay, Value);
                    }
                }));
            }
            else
            {
                vector<LayoutBind> ViewList = GetViewList();

                foreach (LayoutBind View in ViewList.each())
                {
                    View.SetFieldValue(Kay, Value);
                }
            }
        }

        public void SetFieldData(String Kay, smap Data)
        {
            vector<LayoutBind> ViewList = GetViewList();

            foreach (LayoutBind View in ViewList.each())
            {
                View.SetFieldData(Kay, Data);
            }
        }

        /// <summary>
        /// A null result means the layout has no source under the key, so the search moves on and
        /// ends with null.
        /// </summary>
        public vmap GetFieldSource(String Kay)
        {
            vector<LayoutBind> ViewList = GetViewList();

            foreach (LayoutBind View in ViewList.each())
            {
                vmap Result = View.GetFieldSource(Kay);
                if (Result != null) return Result;
            }

            return null;
        }

        public void SetFieldSource(String Kay, vmap Data)
        {
            vector<LayoutBind> ViewList = GetViewList();

            foreach (LayoutBind View in ViewList.each())
            {
                View.SetFieldSource(Kay, Data);
            }
        }

        /// <summary>
        /// A field's control carries its HTML data object in Tag. Null comes back when no layout
        /// has a control for the key.
        /// </summary>
        private Object GetControlTag(String Kay)
        {
            vector<LayoutBind> ViewList = GetViewList();

            foreach (LayoutBind View in ViewList.each())
            {
                System.Windows.Forms.Control Control = View.GetFieldControl(Kay);
                if (Control != null) return Control.Tag;
            }

            return null;
        }

        /// <summary>
        /// The "as" cast gives null when the key belongs to another kind of field, so asking for a
        /// list's key as a tile returns null rather than throwing.
        /// </summary>
        public HtmlTileData GetHtmlTile(String Kay)
        {
            Object Obj = GetControlTag(Kay);
            if (Obj == null) return null;
            return Obj as HtmlTileData;
        }

        public HtmlViewData GetHtmlView(String Kay)
        {
            Object Obj = GetControlTag(Kay);
            if (Obj == null) return null;
            return Obj as HtmlViewData;
        }

        public HtmlListData GetHtmlList(String Kay)
        {
            Object Obj = GetControlTag(Kay);
            if (Obj == null) return null;
            return Obj as HtmlListData;
        }

        /// <summary>
        /// Returns "" when no HTML view exists under the name.
        /// </summary>
        public String GetHtmlValue(String View, String Kay)
        {
            HtmlViewData Data = GetHtmlView(View);
            if (Data == null) return "";
            return Data.GetFieldValue(Kay);
        }

        /// <summary>
        /// Marshalled like SetFieldValue. A missing view is skipped silently.
        /// </summary>
        public void SetHtmlValue(String View, String Kay, String Value)
        {
            if (m_PanelView.InvokeRequired)
            {
                m_PanelView.Invoke(new EventHandler(delegate {

                    HtmlViewData Data = GetHtmlView(View);
                    if (Data == null) return;
                    Data.SetFieldValue(Kay, Value);
                }));
            }
            else
            {
                HtmlViewData Data = GetHtmlView(View);
                if (Data == null) return;
                Data.SetFieldValue(Kay, Value);
            }
        }

        /// <summary>
        /// Disposes only the layout, which SetPaneView must have created.
        /// </summary>
        protected override void Dispose()
        {
            m_LayoutView.Dispose();
        }
    }
}
