/*
 * Dialog content made of one DevExpress GridControl whose ItemsView is drawn through an
 * HtmlListData. The constructor creates the grid, attaches the HTML list to its view and picks the
 * template from the view object's type name. Data, binding, click and refresh calls pass straight
 * to that HtmlListData.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Items;
using ModuBase;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace TorteRia
{
    public class TouchHtmlList : TouchHtmlDialog
    {
        private HtmlListData m_HtmlList;
        private GridControl m_Control;

        public TouchHtmlList(Object View)
        {
            InitView(View);
        }

        public TouchHtmlList(Object View, String Title)
        {
            m_Title = Title;
            InitView(View);
        }

        public TouchHtmlList(Object View, String Title, DelegateConfirm Call)
        {
            m_Title = Title;
            OnConfirm = Call;
            InitView(View);
        }

        /// <summary>
        /// The ItemsView becomes the grid's MainView and is also added to ViewCollection, and
        /// InitView reads it back through MainView.
        /// </summary>
        private GridControl CreateGridList()
        {
            GridControl Control = new GridControl();
            Control.UseDirectXPaint = DevExpress.Utils.DefaultBoolean.True;

            ItemsView View = new ItemsView();
            View.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            View.GridControl = Control;

            Control.MainView = View;
            Control.ViewCollection.Add(View);
            
            return Control;
        }

        private void InitView(Object View)
        {
            m_Control = CreateGridList();
            m_HtmlList = new HtmlListData();
            m_HtmlList.init(m_Control.MainView as ItemsView);

            // The template name is the segment after the last dot of View.ToString(). For a type
            // that doesn't override ToString this is its full type name, so "TorteRia.OrderList"
            // gives "OrderList", loaded from that type's assembly.
            Assembly Assem = View.GetType().Assembly;
            String TypeName = View.ToString();
            String Name = sys.separ(TypeName, '.', 0).GetLast();
            m_HtmlList.SetTemplate(Assem, Name);
        }

        protected override System.Windows.Forms.Control GetControl()
        {
            return m_Control;
        }

        /// <summary>
        /// Has no effect for this dialog, so the grid keeps its own colours.
        /// </summary>
        public override void SetBackColor(String Color)
        {
        }

        public void SetData(vmap Data)
        {
            m_HtmlList.SetData(Data);
        }

        public void BindData(System.Collections.IList List)
        {
            m_HtmlList.BindData(List);
        }

        public vmap GetData()
        {
            return m_HtmlList.GetData();
        }

        public void AddClick(String ID, HtmlEventBase.DelegateClick Call)
        {
            m_HtmlList.Event.AddClick(ID, Call);
        }

        public void AddClick(HtmlEventBase.DelegateClick Call)
        {
            m_HtmlList.Event.AddClick(Call);
        }

        public void RefreshData()
        {
            m_HtmlList.RefreshData();
        }

        public HtmlListData GetHtmlList()
        {
            return m_HtmlList;
        }

        /// <summary>
        /// Disposes the HtmlListData through its IDisposable interface.
        /// </summary>
        protected override void Dispose()
        {
            ((IDisposable)m_HtmlList).Dispose();
        }
    }
}
