/*
 * Wraps a TileView with template, edit, option, event, format and source helpers, and adds layout,
 * row lookup, selection, focus and click handling. init must run first, because every other member
 * relies on the view and helpers it assigns. Layout calls go straight to the option helper. Rows
 * are located by a linear scan over the source's row data. A tile click reports the currently
 * selected row to a stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Tile;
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
    public class HtmlTileData : IDisposable
    {
        TileView m_TileView = null;
        //附加的参数对象
        public HtmlTileTemplate Template;
        public HtmlTileEdit Edit;
        public HtmlTileFormat Format;
        public HtmlTileOption Option;
        public HtmlTileEvent Event;
        /// <summary>
        /// Kept private, so row data is reached only through the methods below.
        /// </summary>
        HtmlTileSource Source;

        public void init(TileView View)
        {
            m_TileView = View;
            Template = new HtmlTileTemplate(View);
            Edit = new HtmlTileEdit(View);
            Option = new HtmlTileOption(View);
            Event = new HtmlTileEvent(View);
            Format = new HtmlTileFormat(View);
            Source = new HtmlTileSource(View);
        }

        public void SetTemplate(Assembly Assem, string Name)
        {
            Template.Init(Assem, Name);
        }

        public void SetTableLayout(int Width, int Height)
        {
            Option.SetTableLayout(Width, Height);
        }

        public void SetVerticalLayout(int Height)
        {
            Option.SetVerticalLayout(Height);
        }

        public void SetHorizontalLayout(int Width)
        {
            Option.SetHorizontalLayout(Width);
        }

        /// <summary>
        /// Returns the first row whose value under Kay equals Value, or -1; each row's data is
        /// fetched in turn.
        /// </summary>
        int FindRow(string Kay, string Value)
        {//遍历查找
            for (int i = 0; i < m_TileView.RowCount; i++)
            {
                smap Info = Source.GetRowData(i);
                if (Info[Kay] != Value) continue;
                return i;
            }
            return -1;
        }

        /// <summary>
        /// When several rows are selected, only the first is used; -1 when none is selected.
        /// </summary>
        public int GetSelectedRow()
        {
            int[] rows = m_TileView.GetSelectedRows();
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
            int Row = GetSelectedRow();
            if (Row < 0) return "";
            // Get with a default returns "" when the row lacks the key.
            return Source.GetRowData(Row).Get(Kay, "");
        }

        public void SetSelected(string Kay, string Value)
        {
            int Row = FindRow(Kay, Value);
            // An unmatched value keeps the current selection.
            if (Row < 0) return;
            m_TileView.SelectRow(Row);
        }

        public void SetSelected(int Row)
        {
            m_TileView.SelectRow(Row);
        }

        public void ClearSelected()
        {
            m_TileView.ClearSelection();
        }

        public int GetItemFocused()
        {
            return m_TileView.FocusedRowHandle;
        }

        public void SetItemFocused(string Kay, string Value)
        {
            int Row = FindRow(Kay, Value);
            if (Row < 0)
            {
                // When nothing matches, focus moves to Int32.MinValue rather than staying on the
                // old row.
                m_TileView.FocusedRowHandle = Int32.MinValue;
            }
            else
            {
                m_TileView.FocusedRowHandle = Row;
            }
        }

        public void SetItemFocused(int Row)
        {
            m_TileView.FocusedRowHandle = Row;
        }

        public delegate void DelegateItemCallClick(smap Info);
        DelegateItemCallClick OnItemClick = null;
        public void SetCallItemClick(DelegateItemCallClick OnClick)
        {
            // Detaching first keeps a single ItemClick handler across repeated calls; later calls
            // only swap the callback.
            m_TileView.ItemClick -= OnGridItemCellClick;
            m_TileView.ItemClick += OnGridItemCellClick;
            OnItemClick = OnClick;
        }

        void OnGridItemCellClick(object sender, TileViewItemClickEventArgs e)
        {
            if (OnItemClick == null) return;
            // Reports the selected row, not the clicked tile given in the event arguments, so the
            // result follows whatever selection holds at click time.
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
            m_TileView.RefreshData();
        }

        void IDisposable.Dispose()
        {
            // Only the source is disposed.
            if (Source != null) Source.Dispose();
        }
    }
}
