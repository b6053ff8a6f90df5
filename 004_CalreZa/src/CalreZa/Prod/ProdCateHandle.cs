/*
 * Builds the category list for the product screen and splits it into pages. The list starts with
 * two fixed entries, one for hot products and one for packages, followed by the sub-categories
 * fetched through ProdSearchOpera. The constructor loads the list once into a DataPageHandle, and
 * the public methods forward to that pager, which keeps the current page between PrevPage and
 * NextPage calls.
 */
using System.Collections.Generic;
using ModuBase;
using ModuData;
using ModuConfig;
using ModuHandleDict;
namespace CalreZa.Prod
{
    class ProdCateHandle
    {
        private ConnectManag m_Connect;

        private DataPageHandle<CateEntityList, CateEntityMeta> m_ViewData;

        public ProdCateHandle(ConnectManag Connect)
        { 
            m_Connect = Connect;
            m_ViewData = new DataPageHandle<CateEntityList, CateEntityMeta>();
            // m_Connect must be assigned before this call, because GetCateList uses it.
            m_ViewData.SetData(GetCateList());
        }

        private CateEntityList GetCateList()
        {
            var Data = new CateEntityList();
            var Item = new CateEntityMeta();
            // These two entries carry a FilterType that lets the caller filter for hot products or
            // packages instead of for a category.
            Item.CateNo = "#HotProd";
            Item.CateName = "常用";
            Item.FilterType = ProdFilterType.HotProd;
            Data.Add(Item);
            Item = new CateEntityMeta();
            Item.CateNo = "#Pack";
            Item.CateName = "套餐";
            Item.FilterType = ProdFilterType.Pack;
            Data.Add(Item);
            // Sub-categories are fetched for the configured shop with no search range, and the
            // "Price" argument is passed through unchanged.
            var ProdSearch = new ProdSearchOpera(m_Connect, Config.ShopNo, "Price");
            Data.AddRange(new CateEntityList(ProdSearch.GetSubCate(ProdSearchRange.Null)));
            return Data;
        }

        public void SetPageSize(int PageSize)
        {
            m_ViewData.SetPageSize(PageSize);
        }

        public CateEntityList GetPageData(int Page)
        {
            return m_ViewData.GetPageData(Page);
        }

        public int GetPageSum()
        {
            return m_ViewData.GetPageSum();
        }

        public CateEntityList PrevPage()
        {
            return m_ViewData.PrevPage();
        }

        public CateEntityList NextPage()
        {
            return m_ViewData.NextPage();
        }
    }
}
