/*
 * Works out purchase plan lines from source documents. It merges source lines per product, then
 * fills in product names and shop stock and derives the purchase quantity.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandlePurc
{
    // 采购计划计算：来源单按商品汇总
    public class PurcPlanCalcu
    {
        private ProdOpera m_ProdOpera;
        private StoreOprea m_StoreOprea;

        public PurcPlanCalcu(ConnectManag Connect)
        {
            m_ProdOpera = new ProdOpera(Connect);
            m_StoreOprea = new StoreOprea(Connect);
        }

        // 要货数 NeedQty、手动数 ManuaQty 分别汇总；采购数 = 要货数扣除门店库存（不为负）+ 手动数
        public PurcPlanDetailList GetPlanDetail(string ShopNo, PurcSourceMasterList SourceList)
        {
            PurcPlanDetailList List = new PurcPlanDetailList();
            // Index keeps one line per product in first-seen order; Price is taken from the first
            // source line of that product.
            map<string, PurcPlanDetailMeta> Index = new map<string, PurcPlanDetailMeta>();
            foreach (PurcSourceMasterMeta Source in SourceList.each())
            {
                foreach (PurcSourceDetailMeta Item in Source.DetailList.each())
                {
                    if (!Index.find(Item.ProdNo))
                    {
                        Index[Item.ProdNo] = new PurcPlanDetailMeta() { ProdNo = Item.ProdNo, Price = Item.Price };
                        List.Add(Index[Item.ProdNo]);
                    }
                    if (Source.SourType == PurcSourType.ManuaSour) Index[Item.ProdNo].ManuaQty += Item.PurcQty;
                    else Index[Item.ProdNo].NeedQty += Item.PurcQty;
                }
            }

            // Data rows line up with List by position, which the loop below relies on.
            vmap Data = List.ToVmap();
            m_ProdOpera.ExtendProdInfo(Data, "ProdName", "ProdNo");
            m_StoreOprea.ExtendShopStore(ShopNo, Data, "ProdNo", "StockQty");
            for (int i = 0; i < List.size(); i++)
            {
                List[i].ProdName = Data[i]["ProdName"];
                // Need 10, stock 4 and manual 3 give 9; with stock 15 the need part stops at 0 and
                // the quantity is 3.
                List[i].PurcQty = System.Math.Max(List[i].NeedQty - Data[i]["StockQty"].ToDouble(), 0) + List[i].ManuaQty;
            }
            return List;
        }
    }
}
