// DevExpress 替身：磁贴视图——每行用 TileHtmlTemplate 绘制，按 ItemSize 与间距排成网格
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Tile
{
    public enum HighlightFocusedTileStyle { Default, HighlightText2PlusBorder }
    public enum TileViewLayoutMode { Default, List }
    public enum DrawItemSeparatorsMode { Default, None }

    public class TileView : BaseView
    {
        public TileView() { TileHtmlTemplate.Changed += RefreshData; }

        public HtmlTemplate TileHtmlTemplate { get; } = new HtmlTemplate();
        public SvgImageCollection HtmlImages { get; set; }
        public TileViewOptionsTiles OptionsTiles { get; } = new TileViewOptionsTiles();
        public TileViewOptionsList OptionsList { get; } = new TileViewOptionsList();
        public TileViewAppearances Appearance { get; } = new TileViewAppearances();
        public Rectangle ViewRect => ViewBounds;

        // 滚动位置（像素）
        public int Position { get => m_Top; set => ScrollTo(value); }
        public void MovePrevPage() => ScrollTo(m_Top - ViewBounds.Height);
        public void MoveNextPage() => ScrollTo(m_Top + ViewBounds.Height);
        public void MoveFirst() { FocusedRowHandle = RowCount > 0 ? 0 : int.MinValue; ScrollTo(0); }
        public void MoveLast() { FocusedRowHandle = RowCount > 0 ? RowCount - 1 : int.MinValue; ScrollTo(int.MaxValue); }

        public event EventHandler<TileViewHtmlElementMouseEventArgs> HtmlElementMouseClick;
        public event EventHandler<TileViewItemClickEventArgs> ItemClick;

        internal override HtmlTemplate RowTemplate() => TileHtmlTemplate;

        // 磁贴按 ItemSize 与间距从左到右、从上到下排（即 HtmlTileOption.GetShowAreaSize 所算的页）
        internal override Rectangle Place(int Index, DxHtmlElement Doc, int Width, ref int Y)
        {
            Size Item = OptionsTiles.ItemSize;
            // Orientation, RowCount, LayoutMode, Padding and ItemPadding from OptionsTiles are not
            // read in this stub, so tiles always fill rows left to right and wrap downward,
            // whereas DevExpress arranges tiles according to these options.
            int Indent = OptionsTiles.IndentBetweenItems, Cols = Math.Max(1, ViewBounds.Width / (Item.Width + Indent));
            Rectangle Rect = new Rectangle(Index % Cols * (Item.Width + Indent), Index / Cols * (Item.Height + Indent), Item.Width, Item.Height);
            HtmlDoc.Layout(Doc, Rect.X + 4, Rect.Y + 2, Item.Width - 8);
            Y = Rect.Bottom + Indent;
            return Rect;
        }

        internal override void OnElementClick(DxHtmlElement Element, Rectangle Bounds, int RowHandle)
        {
            HtmlElementMouseClick?.Invoke(this, new TileViewHtmlElementMouseEventArgs(Element, Bounds, RowHandle, GetRow(RowHandle)));
        }

        internal override void OnRowClick(int RowHandle, Point Point)
        {
            // ItemClick is raised only for non-negative row handles and with empty arguments,
            // unlike DevExpress, whose TileViewItemClickEventArgs carries the clicked Item.
            if (RowHandle >= 0) ItemClick?.Invoke(this, new TileViewItemClickEventArgs());
        }
    }

    public class TileViewOptionsTiles
    {
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public bool ShowGroupText { get; set; } = true;
        public HorzAlignment HorizontalContentAlignment { get; set; }
        public VertAlignment VerticalContentAlignment { get; set; }
        public HighlightFocusedTileStyle HighlightFocusedTileStyle { get; set; }
        public int RowCount { get; set; }
        public TileViewLayoutMode LayoutMode { get; set; }
        public int IndentBetweenGroups { get; set; } = 12;
        public int IndentBetweenItems { get; set; } = 12;
        public Padding Padding { get; set; }
        public Size ItemSize { get; set; } = new Size(248, 120);
        public TileItemBorderVisibility ItemBorderVisibility { get; set; }
        public Padding ItemPadding { get; set; }
        public TileControlScrollMode ScrollMode { get; set; }
    }

    public class TileViewOptionsList
    {
        public DrawItemSeparatorsMode DrawItemSeparators { get; set; }
    }

    public class TileViewAppearances
    {
        public AppearanceObject EmptySpace { get; } = new AppearanceObject();
        public AppearanceObject ItemFocused { get; } = new AppearanceObject();
        public AppearanceObject ItemHovered { get; } = new AppearanceObject();
    }

    public class TileViewHtmlElementMouseEventArgs : DxHtmlElementMouseEventArgs
    {
        internal TileViewHtmlElementMouseEventArgs(DxHtmlElement Element, Rectangle Bounds, int RowHandle, object Row) : base(Element, Bounds)
        {
            this.RowHandle = RowHandle;
            this.Row = Row;
        }

        public int RowHandle { get; }
        public object Row { get; }
    }

    public class TileViewItemClickEventArgs : EventArgs { }
}
