/*
 * Configures how a tile view lays out and shows its tiles, and wraps its paging calls. The
 * constructor applies fixed defaults once. After that, callers pick one of three layouts, each
 * routed through InstLayout, and may tune sizes, paddings, colours and scrolling. Size and padding
 * values pass through LayoutScaleDPI before they are assigned, and GetShowAreaSize reads the
 * current size back to count visible tiles.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Tile;
using ModuControl;
using System.Drawing;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlTileOption
    {
        private TileView m_TileView;

        public HtmlTileOption(TileView View)
        {
            m_TileView = View;
            InitControl();
        }

        /// <summary>
        /// Runs once from the constructor. Later layout calls override the orientation, and
        /// SetContentAlignment overrides the horizontal alignment set here.
        /// </summary>
        private void InitControl()
        {
            m_TileView.OptionsTiles.Orientation = Orientation.Vertical;
            m_TileView.OptionsTiles.ShowGroupText = false;
            m_TileView.OptionsTiles.HorizontalContentAlignment = HorzAlignment.Near;
            m_TileView.OptionsTiles.VerticalContentAlignment = VertAlignment.Top;
            m_TileView.OptionsTiles.HighlightFocusedTileStyle = HighlightFocusedTileStyle.HighlightText2PlusBorder;
            m_TileView.OptionsList.DrawItemSeparators = DrawItemSeparatorsMode.None;
        }

        private enum ElementLayout
        {
            Table,
            Vertical,
            Horizontal,
        }

        public void SetTableLayout(int Width,int Height)
        {
            InstLayout(ElementLayout.Table, Width, Height);
        }

        /// <summary>
        /// Vertical list mode fixes the width at 800 before scaling, and SetHorizontalLayout fixes
        /// the height at 120; only the other dimension comes from the caller.
        /// </summary>
        public void SetVerticalLayout(int Height)
        {
            InstLayout(ElementLayout.Vertical,800, Height);
        }

        public void SetHorizontalLayout(int Width)
        {
            InstLayout(ElementLayout.Horizontal, Width,120);
        }

        /// <summary>
        /// Each call resets RowCount to 0 and then sets the mode and orientation for the chosen
        /// layout. Only the two list layouts zero the group and item indents and the outer padding.
        /// The table layout keeps whatever earlier calls set and paints the empty space white
        /// instead.
        /// </summary>
        private void InstLayout(ElementLayout ItemLayout,int ItemWidth,int ItemHeight)
        {
            m_TileView.OptionsTiles.RowCount = 0;

            if (ItemLayout == ElementLayout.Table)
            {
                m_TileView.OptionsTiles.LayoutMode = TileViewLayoutMode.Default;
                m_TileView.OptionsTiles.Orientation = Orientation.Vertical;
                m_TileView.Appearance.EmptySpace.BackColor = Color.White;
                m_TileView.Appearance.EmptySpace.Options.UseBackColor = true;
            }
            else if (ItemLayout == ElementLayout.Horizontal)
            {
                m_TileView.OptionsTiles.LayoutMode = TileViewLayoutMode.List;
                m_TileView.OptionsTiles.Orientation = Orientation.Horizontal;
                m_TileView.OptionsTiles.IndentBetweenGroups = 0;
                m_TileView.OptionsTiles.IndentBetweenItems = 0;
                m_TileView.OptionsTiles.Padding = new Padding(0);
            }
            else if (ItemLayout == ElementLayout.Vertical)
            {
                m_TileView.OptionsTiles.LayoutMode = TileViewLayoutMode.List;
                m_TileView.OptionsTiles.Orientation = Orientation.Vertical;
                m_TileView.OptionsTiles.IndentBetweenGroups = 0;
                m_TileView.OptionsTiles.IndentBetweenItems = 0;
                m_TileView.OptionsTiles.Padding = new Padding(0);
            }

            // The size is applied only when both values are positive, so SetTableLayout(0, 100)
            // changes the mode but keeps the previous item size.
            if(ItemWidth>0&& ItemHeight > 0)
            {
                m_TileView.OptionsTiles.ItemSize = LayoutScaleDPI.GetScaleSize(new Size(ItemWidth, ItemHeight));
            }
        }

        /// <summary>
        /// Counts how many whole tiles fit in the visible area, stepping by the item size plus the
        /// item indent in both directions.
        /// </summary>
        public int GetShowAreaSize()
        {
            int ViewW = m_TileView.ViewRect.Width;
            int ViewH = m_TileView.ViewRect.Height;
            int ItemW = m_TileView.OptionsTiles.ItemSize.Width + m_TileView.OptionsTiles.IndentBetweenItems;
            int ItemH = m_TileView.OptionsTiles.ItemSize.Height + m_TileView.OptionsTiles.IndentBetweenItems;

            // Integer division drops partial tiles: an 800x600 view with 200x120 items and no
            // indent gives 4 * 5 = 20. A zero step, meaning zero size and zero indent, makes the
            // division throw.
            return (ViewW/ItemW)*(ViewH/ItemH);
        }

        /// <summary>
        /// Hovered and focused tiles share one colour. ColorTranslator.FromHtml parses the string,
        /// so it accepts forms such as #RRGGBB or a known colour name.
        /// </summary>
        public void SetFocusedBackColor(string BackColor)
        {
            m_TileView.Appearance.ItemFocused.BackColor = ColorTranslator.FromHtml(BackColor);
            m_TileView.Appearance.ItemHovered.BackColor = ColorTranslator.FromHtml(BackColor);
        }

        public void SetItemBorderVisibility(bool Visibility)
        {
            if (Visibility)
            {
                m_TileView.OptionsTiles.ItemBorderVisibility = DevExpress.XtraEditors.TileItemBorderVisibility.Always;
            }
            else
            {
                m_TileView.OptionsTiles.ItemBorderVisibility = DevExpress.XtraEditors.TileItemBorderVisibility.Never;
            }
        }

        public void SetItemSize(int Width, int Height)
        {
            m_TileView.OptionsTiles.ItemSize = LayoutScaleDPI.GetScaleSize(new Size(Width, Height));
        }

        /// <summary>
        /// Sets ItemPadding, the space inside each tile, while SetTileMargin sets the view's
        /// Padding around all tiles.
        /// </summary>
        public void SetItemMargin(int All)
        {
            m_TileView.OptionsTiles.ItemPadding = LayoutScaleDPI.GetScalePadding(new Padding(All));
        }

        public void SetItemMargin(int Left, int Top, int Right, int Bottom)
        {
            m_TileView.OptionsTiles.ItemPadding = LayoutScaleDPI.GetScalePadding(new Padding(Left, Top, Right, Bottom));
        }

        public void SetTileMargin(int All)
        {
            m_TileView.OptionsTiles.Padding = LayoutScaleDPI.GetScalePadding(new Padding(All));
        }

        public void SetTileMargin(int Left, int Top, int Right, int Bottom)
        {
            m_TileView.OptionsTiles.Padding = LayoutScaleDPI.GetScalePadding(new Padding(Left, Top, Right, Bottom));
        }


        public void SetBackgroundImage(Image Img)
        {
            m_TileView.GridControl.BackgroundImage = Img;
        }

        /// <summary>
        /// Fills a bitmap twice the grid's current width and height with one colour and uses it as
        /// the background, replacing any image set by SetBackgroundImage.
        /// </summary>
        public void SetBackgroundColor(string Color)
        {
            Bitmap BackImage = new Bitmap(m_TileView.GridControl.Width*2,m_TileView.GridControl.Height*2);
            Graphics BackGraph = Graphics.FromImage(BackImage);
            BackGraph.Clear(ColorTranslator.FromHtml(Color));
            m_TileView.GridControl.BackgroundImage = BackImage;
        }

        public void SetContentAlignment()
        {
            m_TileView.OptionsTiles.HorizontalContentAlignment = HorzAlignment.Center;
        }

        public void SetScrollNone()
        {
            m_TileView.OptionsTiles.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.None;
        }

        public void MovePrevPage()
        {
            m_TileView.MovePrevPage();
        }

        public void MoveNextPage()
        {
            m_TileView.MoveNextPage();
        }

        public void MoveFirst()
        {
            m_TileView.MoveFirst();
        }

        public void MoveLast()
        {
            m_TileView.MoveLast();
        }

        /// <summary>
        /// Shifts the position by Height rows, which may be negative, and clamps a result below
        /// zero to 0. For example, position 3 with -5 gives 0, while 3 with +2 gives 5; no upper
        /// clamp is applied here.
        /// </summary>
        public void MovePosition(int Height)
        {
            if((m_TileView.Position + Height) < 0)
            {
                m_TileView.Position = 0;
            }
            else
            {
                m_TileView.Position = m_TileView.Position + Height;
            }
        }

    }
}
