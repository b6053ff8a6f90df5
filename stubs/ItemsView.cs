// DevExpress 替身：项目视图——每行用 HtmlTemplate（或 QueryItemTemplate 给的模板）绘制，一行接一行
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
        public void PostEditor() { }
        public ItemsViewHitInfo CalcHitInfo(Point Point) { int Row = HitRow(Point); return new ItemsViewHitInfo(Row < 0 ? int.MinValue : Row); }

        public event EventHandler Click;
        public event EventHandler<ItemsViewHtmlElementMouseEventArgs> HtmlElementMouseClick;
        public event EventHandler<QueryItemTemplateEventArgs> QueryItemTemplate;

        internal override HtmlTemplate RowTemplate(int RowHandle)
        {
            if (QueryItemTemplate == null) return HtmlTemplate;
            QueryItemTemplateEventArgs Args = new QueryItemTemplateEventArgs(RowHandle, GetRow(RowHandle));
            Args.Template.Set(HtmlTemplate.Template, HtmlTemplate.Styles);
            QueryItemTemplate(this, Args);
            return Args.Template;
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
                if (Cursor.Position != Screen) Cursor.Position = Screen;
            }
            Click?.Invoke(this, EventArgs.Empty);
        }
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
}
