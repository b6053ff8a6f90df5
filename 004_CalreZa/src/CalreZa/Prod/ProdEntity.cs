/*
 * Defines the view entities for the product screen and a generic pager. The category and product
 * metas add a filter type or a gallery image to their base types. PageEntityMeta turns a page
 * number and a page total into a window of up to ten page-number buttons, prev/next flags and a
 * sort icon name. DataPageHandle keeps a list, a page size and a current page, and slices the list
 * into pages for GetPageData, PrevPage, NextPage and NumPage. GetPageEntity connects the two by
 * describing the pager's current position.
 */
using System;
using System.Drawing;
using ModuBase;
using ModuDevice;
using ModuHandleBase;
using ModuHandleGive;
namespace CalreZa.Prod
{
    class CateEntityMeta : ProdCateMeta
    {
        public ProdFilterType FilterType { get; set; }

        public CateEntityMeta()
        { 
        }

        public CateEntityMeta(smap item)
            : base(item)
        { 
        }
    }

    class CateEntityList : BaseMetaList<CateEntityMeta>
    {
        public CateEntityList()
        { 
        }

        public CateEntityList(vmap Data)
            : base(Data)
        { 
        }
    }

    class PageEntityMeta : BaseMeta
    {
        public int PageTotal { get; set; }

        public int PageNum { get; set; }

        public BaseMetaList<NumMeta> NumList { get; set; }

        public ProdSortType Sort { get; set; }

        public String SortIcon
        {
            get
            {
                // Default maps to "Sort"; any other value adds its enum name after "Sort".
                if (Sort == ProdSortType.Default) return "Sort";
                return "Sort" + Sort.ToString();
            }
        }

        public PageEntityMeta()
        { 
        }

        public PageEntityMeta(int PageNum, int PageTotal)
        {
            this.PageNum = PageNum;
            this.PageTotal = PageTotal;
            // Integer division picks the block of ten that contains PageNum. For example, PageNum
            // 13 with PageTotal 15 gives PageStart 10 and buttons 11 to 15, with 14 active,
            // because buttons are 1-based while PageNum is 0-based.
            var PageStart = PageNum / 10 * 10;
            NumList = new BaseMetaList<NumMeta>();
            for (var PageIdx = PageStart; PageIdx < PageStart + 10 && PageIdx < PageTotal; PageIdx++)
            {
                var Num = new NumMeta();
                Num.Num = PageIdx + 1;
                Num.IsActive = PageIdx == PageNum;
                NumList.Add(Num);
            }
        }

        public Boolean IsPrev
        {
            get
            {
                // Both IsPrev and IsNext are false when there is a single page or no pages.
                if (PageTotal > 1 && PageNum > 0) return true;
                return false;
            }
        }

        public Boolean IsNext
        {
            get
            {
                if (PageTotal > 1 && PageNum < PageTotal - 1) return true;
                return false;
            }
        }

        public class NumMeta : BaseMeta
        { 
            public int Num { get; set; }

            public Boolean IsActive { get; set; }

            public NumMeta()
            { 
            }
        }
    }

    class ProdEntityMeta : ProdMeta
    { 
        public Image GalleryImg { get; set; }

        public ProdEntityMeta()
        { 
        }

        public ProdEntityMeta(smap item)
            : base(item)
        { 
        }
    }

    class ProdEntityList : BaseMetaList<ProdEntityMeta>
    {
        public ProdEntityList()
        { 
        }

        public ProdEntityList(vmap Data)
            : base(Data)
        { 
        }
    }

    class DataPageHandle<TList,TMeta>
        where TList : BaseMetaList<TMeta>, new()
        where TMeta : BaseMeta, new()
    {
        /// <summary>
        /// GetPageSum divides by this value, so it is expected to be positive.
        /// </summary>
        private int m_PageSize = 20;

        private int m_PageNum = 0;

        private TList m_Data = new TList();

        /// <summary>
        /// Resets to the first page, because the old page number may not exist in the new data.
        /// </summary>
        public void SetData(TList Data)
        {
            m_PageNum = 0;
            m_Data = Data;
        }

        /// <summary>
        /// Sorting also returns to the first page, since every page's contents change.
        /// </summary>
        public void Sort(string Kay, DataType Type)
        {
            m_PageNum = 0;
            m_Data.Sort(Kay, Type);
        }

        public void SetPageSize(int PageSize)
        { 
            m_PageSize = PageSize;
        }

        public TList GetPageData(int Page)
        {
            // Page is 0-based, and the end is clipped to the list size. A page past the end
            // therefore returns an empty list and the last page may be short; for example, 45
            // items at size 20 make page 2 hold items 40 to 44.
            var PageStart = Page * m_PageSize;
            var PageEnd = (Page + 1) * m_PageSize;
            if (PageEnd > m_Data.size()) PageEnd = m_Data.size();
            var Item = new TList();
            for (; PageStart < PageEnd; PageStart++)
            {
                Item.Add(m_Data[PageStart]);
            }
            return Item;
        }

        public int GetPageSum()
        { 
            // Rounds up so that a partial page counts: 45 items at size 20 give 3 pages, and an
            // empty list gives 0.
            return (int)Math.Ceiling(1.0 * m_Data.size() / m_PageSize);
        }

        public TList PrevPage()
        {
            m_PageNum--;
            if (m_PageNum < 0) m_PageNum = 0;
            return GetPageData(m_PageNum);
        }

        public TList NextPage()
        {
            m_PageNum++;
            // Clamps to the last page, then to 0 when the list is empty and GetPageSum returns 0.
            if (m_PageNum >= GetPageSum()) m_PageNum = GetPageSum() - 1;
            if (m_PageNum < 0) m_PageNum = 0;
            return GetPageData(m_PageNum);
        }

        public TList NumPage(int PageNum)
        {
            // Unlike PrevPage and NextPage, this stores the page number without clamping it.
            m_PageNum = PageNum;
            return GetPageData(m_PageNum);
        }

        public PageEntityMeta GetPageEntity()
        {
            // Describes the current page and the page total for the paging buttons.
            return new PageEntityMeta(m_PageNum, GetPageSum());
        }
    }
}
