/*
 * Prepares the product grid's data. Depending on the filter type it takes a category slice of the
 * product list loaded once at construction, the shop's packs, its hot products, or a text search.
 * The result goes into a paging helper and is sorted again with the current sort. The page methods
 * below only forward to that helper, and GetPageEntity adds the sort type so the view can show it.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleDict;
using ModuConfig;

namespace CalreZa
{
    class ProdListHandle
    {
        BuyProdQuery m_BuyQuery;
        ProdPackOpera m_PackOpera;
        ProdSpecOpera m_SpecOpera;
        ProdSearchOpera m_SearchOpera;
        /// <summary>
        /// All shop products, loaded once in the constructor; only the CateNo filter reads from it,
        /// so later product changes are not seen by it.
        /// </summary>
        ProdList m_ProdList;
        Prod.DataPageHandle<Prod.ProdEntityList, Prod.ProdEntityMeta> m_ViewData;
        /// <summary>
        /// Starts at the enum's default value until SetSortType is called, and is reapplied each
        /// time new data is set.
        /// </summary>
        Prod.ProdSortType m_SortType;

        public ProdListHandle(ConnectManag Connect)
        {
            m_BuyQuery  = new BuyProdQuery(Connect);
            m_PackOpera = new ProdPackOpera(Connect);
            m_SpecOpera = new ProdSpecOpera(Connect);
            m_SearchOpera = new ProdSearchOpera(Connect, Config.ShopNo, "Price");

            m_ProdList = m_SearchOpera.GetProdList();
            m_ViewData = new Prod.DataPageHandle<Prod.ProdEntityList, Prod.ProdEntityMeta>();
        }

        //读取数据类型
        public void SetViewData(Prod.ProdFilterType Type, string Value)
        {
            // An unmatched filter type keeps this empty list, so the grid shows no products.
            ProdList list = new ProdList();
            if (Type == Prod.ProdFilterType.CateNo)
            {
                list = m_ProdList.Where<ProdList>(s => s.CateNo == Value);
                // Category results go through the spec conversion; pack, hot and search results do
                // not.
                list = m_SpecOpera.ChangeProdSpec(list);
            }
            else if (Type == Prod.ProdFilterType.Pack)
            {
                list = m_PackOpera.GetPackList(Config.ShopNo).ToProdList();
            }
            else if (Type == Prod.ProdFilterType.HotProd)
            {
                list = m_BuyQuery.GetProdHot(Config.ShopNo);
            }
            else if (Type == Prod.ProdFilterType.Search)
            {
                list = m_SearchOpera.SearchProdList(Value);
            }

            m_ViewData.SetData(new Prod.ProdEntityList(list.ToVmap()));
            // Re-sorting after SetData keeps the chosen order when the filter changes; without it
            // the new list would keep its source order.
            SetSortType(m_SortType);
        }
        //设置排序
        public void SetSortType(Prod.ProdSortType Sort)
        {
            m_SortType = Sort;
            // Price and BuyQty sort as numbers and other keys as text; for example, prices 9 and
            // 10 sort 9 then 10 as Double, but "10" before "9" as String. The enum name is also
            // the field key.
            m_ViewData.Sort(Sort.ToString(), sys.IsIn(m_SortType, Prod.ProdSortType.Price, Prod.ProdSortType.BuyQty) ? DataType.Double : DataType.String);
        }
        //设置页尺寸
        public void SetPageSize(int PageSize)
        {
            m_ViewData.SetPageSize(PageSize);
        }
        //取得当前页
        public Prod.ProdEntityList GetPageData(int Page)
        {
            return m_ViewData.GetPageData(Page);
        }
        //取得总页数
        public int GetPageSum()
        {
            return m_ViewData.GetPageSum();
        }
        //取得上一页数据
        public Prod.ProdEntityList PrevPage()
        {
            return m_ViewData.PrevPage();
        }
        //取得下一页数据
        public Prod.ProdEntityList NextPage()
        {
            return m_ViewData.NextPage();
        }
        //取得指定页数据
        public Prod.ProdEntityList NumPage(int Num)
        {
            return m_ViewData.NumPage(Num);
        }
        //取得页面实体数据
        public Prod.PageEntityMeta GetPageEntity()
        {
            Prod.PageEntityMeta meta = m_ViewData.GetPageEntity();
            // The helper's page entity does not carry the sort, so it is stamped here before
            // returning.
            meta.Sort = m_SortType;
            return meta;
        }

    }
}
