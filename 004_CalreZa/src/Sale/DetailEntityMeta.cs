/*
 * Defines the rows of the sale detail list: a bought product plus its row number, pack contents
 * and taste choices, and a list of such rows that converts back to a ProdBuyList. SaleDetailHandle
 * builds these rows from its product list.
 */
using ModuBase;
using ModuHandleBase;
using ModuHandleBuy;

namespace CalreZa.Sale
{
    public class DetailEntityMeta : ProdBuyMeta
    {
        public int Row { get; set; }
        public PackItemList PackData { get; set; }
        public ProdTastItemList TastData { get; set; }

        //是否有备注
        public bool IsNote
        {
            get
            {
                return !sys.IsNullOrEmpty(Note);
            }
        }

        public DetailEntityMeta()
        {
        }

        /// <summary>
        /// Fills all fields from a value map, such as one taken from a ProdBuyMeta with GetValue.
        /// </summary>
        public DetailEntityMeta(smap item) 
        {
            SetValue(item);
        }

        public class PackItemMeta : PackProdMeta
        {
            public string ProdName { get; set; }
            public string ProdTast { get; set; }

            public PackItemMeta() { ; }
            public PackItemMeta(smap item) 
            {
                SetValue(item);
            }
        }

        //套餐明细列表
        public class PackItemList : BaseMetaList<PackItemMeta>
        { }
    }


    //明细订单条目列表
    public class DetailEntityList : BaseMetaList<DetailEntityMeta>
    {
        public DetailEntityList() 
        { ; }

        public DetailEntityList(vmap Data) 
        : base(Data)
        {
        }

        /// <summary>
        /// Each row can be added directly because DetailEntityMeta derives from ProdBuyMeta.
        /// </summary>
        public ProdBuyList ToProdBuyList() 
        {
            ProdBuyList Result = new ProdBuyList();

            foreach(var item in each()) 
            {
                Result.Add(item);
            }
            return Result;
        }

    }
}
