// DevExpress 替身：项目视图——每行用 HtmlTemplate 绘制，一行接一行
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Items
{
    public class ItemsView : BaseView
    {
        public ItemsView() { HtmlTemplate.Changed += RefreshData; }

        public HtmlTemplate HtmlTemplate { get; } = new HtmlTemplate();
        public SvgImageCollection HtmlImages { get; set; }
        public BorderStyles BorderStyle { get; set; }
        /// <summary>
        /// Empty here; in DevExpress views PostEditor saves the active in-place editor's value.
        /// </summary>
        public void PostEditor() { }
        public ItemsViewHitInfo CalcHitInfo(Point Point) { int Row = HitRow(Point); return new ItemsViewHitInfo(Row < 0 ? int.MinValue : Row); }

        public event EventHandler Click;
        public event EventHandler<ItemsViewHtmlElementMouseEventArgs> HtmlElementMouseClick;

        internal override HtmlTemplate RowTemplate() => HtmlTemplate;

        // 按行换模板：事件中给 Template 赋值的行用它绘制
        public event EventHandler<QueryItemTemplateEventArgs> QueryItemTemplate;

        internal override string RowHtml(int Row)
        {
            QueryItemTemplateEventArgs Args = new QueryItemTemplateEventArgs(Row, GetRow(Row));
            QueryItemTemplate?.Invoke(this, Args);
            return Args.Template.Template != "" ? Args.Template.Template : HtmlTemplate.Template;
        }

        internal override void OnElementClick(DxHtmlElement Element, Rectangle Bounds, int RowHandle)
        {
            HtmlElementMouseClick?.Invoke(this, new ItemsViewHtmlElementMouseEventArgs(Element, Bounds, RowHandle, GetRow(RowHandle)));
        }

        // 调用方用 CalcHitInfo(PointToClient(Cursor.Position)) 找行，故先把光标移到点击处
        internal override void OnRowClick(int RowHandle, Point Point)
        {
            if (GridControl != null && GridControl.IsHandleCreated)
            {
                Point Screen = GridControl.PointToScreen(Point);
                // This moves the system mouse pointer, which the DevExpress view does not do.
                if (Cursor.Position != Screen) Cursor.Position = Screen;
            }
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class QueryItemTemplateEventArgs : EventArgs
    {
        internal QueryItemTemplateEventArgs(int RowHandle, object Row)
        {
            this.RowHandle = RowHandle;
            this.Row = Row;
        }

        public int RowHandle { get; }
        public object Row { get; }
        public HtmlTemplate Template { get; } = new HtmlTemplate();
    }

    public class ItemsViewHtmlElementMouseEventArgs : DxHtmlElementMouseEventArgs
    {
        internal ItemsViewHtmlElementMouseEventArgs(DxHtmlElement Element, Rectangle Bounds, int RowHandle, object Row) : base(Element, Bounds)
        {
            this.RowHandle = RowHandle;
            this.Row = Row;
        }

        public int RowHandle { get; }
        public object Row { get; }
    }
}
