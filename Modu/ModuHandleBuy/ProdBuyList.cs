using ModuBase;
using ModuHandleBase;

namespace ModuHandleBuy
{
    public class ProdBuyList : BaseMetaList<ProdBuyMeta>
    {
        public ProdBuyList Copy()
        {
            ProdBuyList List = new ProdBuyList();
            foreach (ProdBuyMeta Item in each())
            {
                ProdBuyMeta Copy = new ProdBuyMeta();
                Copy.SetValue(Item.GetValue());
                List.Add(Copy);
            }
            return List;
        }

        // 改过价的行
        public ProdBuyList GetFloatList()
        {
            return Where<ProdBuyList>(s => !sys.IsEqual(s.Price, s.ItemPrice));
        }

        // 支付平台的商品明细
        public GoodsList ToItemList()
        {
            GoodsList List = new GoodsList();
            foreach (ProdBuyMeta Item in each())
            {
                List.Add(new GoodsMeta() { ItemNo = Item.ProdNo, ItemName = Item.ProdName, ItemCnt = Item.ItemCnt, ItemPrice = Item.ItemPrice, ItemSum = Item.ItemSum, ItemType = GoodsType.Prod });
            }
            return List;
        }
    }
}
