/*
 * Widget adapter for ItemsView rows: clicks from the HtmlListData event hub reach the base widget
 * handling, field values are read from the clicked row's info map and written into its meta
 * object, and display mappings go to the list's formatter.
 */
using DevExpress.XtraGrid.Views.Items;
using ModuBase;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    // 列表行内的小部件，值写入所点击行
    public class HtmlListWidget : HtmlWidgetBase
    {
        private ItemsView m_ItemView;
        private HtmlListData m_HtmlList;

        public HtmlListWidget(ItemsView View, HtmlListData HtmlList)
        {
            m_ItemView = View;
            m_HtmlList = HtmlList;
            // Registers with the list's event hub so widget clicks come through OnHtmlClick.
            m_HtmlList.Event.AddExtendEvent(OnHtmlClick);
        }

        protected override Control GetOwner()
        {
            return m_ItemView.GridControl;
        }

        protected override void RefreshData()
        {
            m_ItemView.RefreshData();
        }

        protected override void AddDisplayText(string Column, smap Data)
        {
            m_HtmlList.Format.SetDisplay(Column, Data);
        }

        protected override void SetFieldValue(HtmlEventArgs Event, string Kay, string Value)
        {
            // With no row meta the write is skipped; after a write the view refreshes to show the
            // new value.
            if (Event.Meta == null) return;
            Event.Meta.SetValue(new smap(Kay, Value));
            m_ItemView.RefreshData();
        }

        protected override string GetFieldValue(HtmlEventArgs Event, string Kay)
        {
            // A click without row info reads as an empty string.
            return Event.Info == null ? "" : Event.Info[Kay];
        }
    }
}
