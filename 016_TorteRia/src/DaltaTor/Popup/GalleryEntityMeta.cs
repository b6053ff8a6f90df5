/*
 * Holds the key/text lists behind a gallery-style picker: categories (NavList), selectable items
 * (ItemList), page numbers (PageList) and pinyin letters (PinyinList). Each list is rebuilt whole
 * by its Set method, from an smap, a vstring or a page count. Within a list, SetActive and
 * GetActive mark and read the single selected entry. SetItemBadge walks ItemList, so it must run
 * after SetItemList. CopyEntity gives a new wrapper that points at the same list objects.
 */
using ModuBase;
using System;

namespace TorteRia
{
    internal class GalleryEntityMeta : BaseMeta
    {
        public class ItemMeta : BaseMeta
        {
            public String Key { get; set; }
            public String Text { get; set; }
            public Boolean IsActive { get; set; }
            public String Badge { get; set; }
            /// <summary>
            /// Derived from Badge on every read, so it follows whatever SetItemBadge last assigned;
            /// a null or empty badge reads as false.
            /// </summary>
            public Boolean IsBadge { get { return !sys.IsNullOrEmpty(Badge); } }
        }

        public class ItemMetaList : BaseMetaList<ItemMeta>
        {
            public ItemMetaList()
            {

            }

            /// <summary>
            /// Each pair in Data becomes one item, with the pair's key as Key and its value as
            /// Text, in the order Data.each() yields them.
            /// </summary>
            public ItemMetaList(smap Data)
            {
                foreach (var Item in Data.each())
                {
                    Add(new ItemMeta() { Key = Item.Key, Text = Item.Value });
                }
            }

            /// <summary>
            /// Marks the matching item and clears every other one, so at most one item stays active
            /// when keys are unique. A key that matches nothing leaves the whole list inactive.
            /// </summary>
            public void SetActive(String Key)
            {
                foreach (ItemMeta Item in each())
                {
                    if (Item.Key == Key)
                    {
                        Item.IsActive = true;
                    }
                    else
                    {
                        Item.IsActive = false;
                    }
                }
            }

            /// <summary>
            /// Returns the first active item's key, or "" when none is active; GetData callers
            /// treat "" as no category and return every row.
            /// </summary>
            public String GetActive()
            {
                foreach (ItemMeta Item in each())
                {
                    if (Item.IsActive) return Item.Key;
                }

                return "";
            }
        }

        public ItemMetaList NavList { get; set; }
        public ItemMetaList ItemList { get; set; }
        public ItemMetaList PageList { get; set; }
        public ItemMetaList PinyinList { get; set; }
        public Boolean IsNavMore { get; set; }
        public bool IsPinyin { get; set; }

        public int PageTotal
        {
            get
            {
                return PageList == null ? 0 : PageList.size();
            }
        }

        public bool IsPage
        {
            get
            {
                return PageList != null && PageList.size() > 1;
            }
        }

        /// <summary>
        /// The lists are assigned by reference, so the copy and the original share the same item
        /// objects. An active flag or badge changed through one shows in the other. IsPinyin keeps
        /// its default value in the copy.
        /// </summary>
        public GalleryEntityMeta CopyEntity()
        {
            GalleryEntityMeta Meta = new GalleryEntityMeta();
            Meta.IsNavMore = IsNavMore;
            Meta.NavList = NavList;
            Meta.ItemList = ItemList;
            Meta.PageList = PageList;
            Meta.PinyinList = PinyinList;

            return Meta;
        }

        /// <summary>
        /// The first category starts active so that one category is selected from the outset; empty
        /// Data leaves NavList empty with nothing active.
        /// </summary>
        public void SetNavList(smap Data)
        {
            NavList = new ItemMetaList(Data);
            if (NavList.size() > 0)
                NavList.GetTop().IsActive = true;
        }

        public void SetItemList(smap Data)
        {
            ItemList = new ItemMetaList(Data);
        }

        /// <summary>
        /// A null smap leaves existing badges untouched. Otherwise each item's badge is looked up
        /// by its key, and a key with no entry gets null, which clears any earlier badge.
        /// </summary>
        public void SetItemBadge(smap Badge)
        {
            if (Badge == null) return;

            foreach (ItemMeta Item in ItemList.each())
            {
                Item.Badge = Badge.Get(Item.Key, null);
            }
        }

        public void SetPinyinList(vstring Pinyin)
        {
            PinyinList = new ItemMetaList();

            foreach (String Py in Pinyin.each())
            {
                PinyinList.Add(new ItemMeta { Key = Py, Text = Py });
            }
        }

        /// <summary>
        /// Keys are zero-based and texts one-based: PageSum 3 gives keys "0","1","2" and texts
        /// "1","2","3", with page "0" active. PageSum 0 leaves an empty list, so PageTotal is 0 and
        /// IsPage is false.
        /// </summary>
        public void SetPageList(int PageSum)
        {
            PageList = new ItemMetaList();

            for (int i = 0; i < PageSum; i++)
            {
                PageList.Add(new ItemMeta { Key = i.ToStr(), Text = (i + 1).ToStr() });
            }

            if (PageList.size() > 0)
                PageList.GetTop().IsActive = true;
        }
    }
}
