/*
 * Shows rows as large icons in a ListView, with each item keeping its row map in Tag. SetData
 * clears the items and images and adds every row again. Thumbnails come from the column's function
 * and are appended to a shared image list, whose index links each item to its picture. A single
 * context-menu entry reports the selected row to the caller for deletion.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ModuBase;

namespace ModuControl
{
    // 图片浏览：ListView 大图标，每项一个 smap；Context/Source 是同一对象的分组入口
    public class ExplorerViewData
    {
        private ListView m_List = new ListView() { Dock = DockStyle.Fill, View = View.LargeIcon, MultiSelect = false };
        private ImageList m_Image = new ImageList() { ImageSize = new Size(96, 96), ColorDepth = ColorDepth.Depth32Bit };
        /// <summary>
        /// The default column has no image function, so rows show text only until InstColumn is
        /// called.
        /// </summary>
        private ExplorerColumn m_Column = new ExplorerColumn(null);

        public ExplorerViewData Context { get { return this; } }
        public ExplorerViewData Source { get { return this; } }

        public ExplorerViewData()
        {
            m_List.LargeImageList = m_Image;
            m_List.ContextMenuStrip = new ContextMenuStrip();
        }

        public Control GetControl()
        {
            return m_List;
        }

        public void InstColumn(ExplorerColumn Column)
        {
            m_Column = Column;
        }

        // 右键菜单按钮，回调的 Kay 为按钮名（Del）
        public void AddButton(ContextButtonStyle Style, Action<string, int, smap, ExplorerViewData> Call)
        {
            m_List.ContextMenuStrip.Items.Add("删除", null, (s, e) =>
            {
                // Does nothing when no item is selected.
                if (m_List.SelectedItems.Count == 0) return;
                ListViewItem Item = m_List.SelectedItems[0];
                Call("Del", Item.Index, new smap() { (smap)Item.Tag }, this);
            });
        }

        public void SetData(vmap Data)
        {
            m_List.Items.Clear();
            // Images are cleared together with the items, so image indexes start again from 0.
            m_Image.Images.Clear();
            foreach (smap Row in Data.each()) AddRowData(Row);
        }

        public vmap GetData()
        {
            vmap Result = new vmap();
            foreach (ListViewItem Item in m_List.Items) Result.Add(new smap() { (smap)Item.Tag });
            return Result;
        }

        public void AddRowData(smap Data)
        {
            Image Thumb = m_Column.Image == null ? null : m_Column.Image(Data);
            if (Thumb != null) m_Image.Images.Add(Thumb);
            // Uses the index of the image just added, or -1 for none; for example, a row with a
            // thumbnail after two rows without one gets index 0.
            m_List.Items.Add(new ListViewItem(Data[m_Column.Title], Thumb == null ? -1 : m_Image.Images.Count - 1) { Tag = new smap() { Data } });
        }

        public void DelRowData(int Row)
        {
            // Removes only the item; its thumbnail stays in the image list, so the other items'
            // image indexes stay valid.
            m_List.Items.RemoveAt(Row);
        }
    }
}
