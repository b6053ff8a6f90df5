/*
 * Wraps an ItemsView with template, edit, event, format, option, source and widget helpers, and
 * adds row lookup, selection, focus and click handling. init must run first, because every other
 * member uses the view and helpers it sets. Rows are found by a linear scan that reads each row's
 * data through the source. The click callback is stored once. It fires either from a hit test on
 * the view's Click event or from the current selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Cryptography;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Items;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using ModuControl;
using ModuViewBind;
using ModuBase;
using TorteRia.Extend;
//列表的数据展示

namespace TorteRia
{
    public class HtmlListData : IDisposable
    {
        //附加的参数对象
        public HtmlListTemplate Template;
        public HtmlListEdit Edit;
        public HtmlListEvent Event;
        public HtmlListFormat Format;
        public HtmlListOption Option;
        public HtmlListSource  Source;
        public HtmlListWidget  Widget;
        //
        ItemsView m_ItemView = null;

        /// <summary>
        /// All helpers share one view; the widget helper also receives this wrapper.
        /// </summary>
        public void init(ItemsView View)
        {
            m_ItemView = View;
            Template = new HtmlListTemplate(View);
            Edit = new HtmlListEdit(View);
            Event = new HtmlListEvent(View);
            Format = new HtmlListFormat(View);
            Option = new HtmlListOption(View);
            Source = new HtmlListSource(View);
            Widget = new HtmlListWidget(View, this);
        }

        public void SetTemplate(Assembly Assem, string Name)
        {
            Template.Init(Assem, Name);
        }

        /// <summary>
        /// Returns the first row whose value under Kay equals Value as a string, or -1 if none
        /// does. Every row's data is fetched in turn, so the cost grows with the row count.
        /// </summary>
        int FindRow(string Kay, string Value)
        {//遍历查找
            for (int i = 0; i < m_ItemView.RowCount; i++)
            {
                smap Info = Source.GetRowData(i);
                if (Info[Kay] != Value) continue;
                return i;
            }
            return -1;
        }

        /// <summary>
        /// When several rows are selected, only the first one counts; -1 means nothing is selected.
        /// </summary>
        public int GetSelectedRow()
        {
            int[] rows = m_ItemView.GetSelectedRows();
            if (rows.Length < 1)
                return -1;
            
            return rows[0];
        }

        public smap GetSelected()
        {
            int Row = GetSelectedRow();
            if (Row < 0) return null;
            return Source.GetRowData(Row);
        }


        public string GetSelected(string Kay)
        {
            smap Info = GetSelected();
            // When nothing is selected this returns an empty string instead of null.
            if ( Info == null ) return "";
            return Info[Kay];
        }

        public void SetSelected(string Kay, string Value)
        {
            int Row = FindRow(Kay, Value);
            // An unknown value leaves the selection unchanged.
            if (Row < 0) return;
            m_ItemView.SelectRow(Row);
        }

        public void SetSelected(int Row)
        {
            m_ItemView.SelectRow(Row);
        }

        public void ClearSelected()
        {
            m_ItemView.ClearSelection();
        }

        public int GetItemFocused()
        {
            return m_ItemView.FocusedRowHandle;
        }

        public void SetItemFocused(string Kay, string Value)
        {
            int Row = FindRow(Kay, Value);
            if (Row < 0)
            {
                // When nothing matches, focus moves to Int32.MinValue instead of staying on the
                // previously focused row.
                m_ItemView.FocusedRowHandle = Int32.MinValue;
            }
            else
            {
                m_ItemView.FocusedRowHandle = Row;
            }
        }

        public void SetItemFocused(int Row)
        {
            m_ItemView.FocusedRowHandle = Row;
        }

        public delegate void DelegateItemCallClick(smap Info);
        DelegateItemCallClick OnItemClick = null;
        public void SetCallItemClick(DelegateItemCallClick OnClick)
        {
            // Removing the handler before adding it keeps exactly one attached, however often this
            // is called; a later call only replaces the callback.
            m_ItemView.Click -= OnItemViewClick;
            m_ItemView.Click += OnItemViewClick;

            OnItemClick = OnClick;
        }

        void OnItemViewClick(object sender, EventArgs e)
        {
            var pt = ((GridControl)m_ItemView.GridControl);
            // The cursor position is converted to grid client coordinates, so the hit test finds
            // the item under the mouse, not the selected one.
            ItemsViewHitInfo View = m_ItemView.CalcHitInfo(pt.PointToClient(Cursor.Position));
            if (View == null) return;
            // A negative handle means the click did not land on a data row.
            if (View.RowHandle < 0) return;
            var Info = Source.GetRowData(View.RowHandle);
            if (Info == null) return;
            OnItemClick(Info);
        }

        void OnGridItemCellClick(object sender, ItemsViewHtmlElementMouseEventArgs e)
        {
            // Unlike the Click handler, this reports the selected row rather than the row under
            // the cursor.
            if (OnItemClick == null) return;
            var Info = GetSelected();
            if (Info == null) return;
            OnItemClick(Info);
        }

        public void SetData(vmap Data)
        {
            Source.SetData(Data);
        }

        public void BindData(IList List)
        {
            Source.BindData(List);
        }

        public vmap GetData()
        {
            return Source.GetData();
        }

        public void RefreshData()
        {
            m_ItemView.RefreshData();
        }

        public object GetDataSource()
        {
            return m_ItemView.GridControl.DataSource;
        }

        public void PostEditor()
        {
            m_ItemView.PostEditor();
        }

        void IDisposable.Dispose()
        {
            // Only the source is disposed.
            if (Source != null) Source.Dispose();
        }
    }
}
