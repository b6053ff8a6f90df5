/*
 * Holds one sale's cart lines and totals them. The Add overloads either merge into an existing
 * line or append through AddLine, which stamps DepNo. Each then sets the count so that ProdBuyMeta
 * recomputes ItemSum. The totals add up the ItemSum each line already holds, and GetSumAmt applies
 * whole-order rounding to GetTotalAmt.
 */
using System;
using ModuBase;
using ModuHandleBase;

namespace ModuHandleBuy
{
    public class ProdBuyList : BaseMetaList<ProdBuyMeta>
    {
        public ProdBuyList()
        {
        }

        public ProdBuyList(vmap Data) : base(Data)
        {
        }

        // 加商品：同价、无口味、未改价的普通商品并入原行；返回行号
        public int Add(string DepNo, ProdMeta Prod, double Qty)
        {
            // A product merges only into a plain sale line that has no flavours, no custom price,
            // Discount 100 and an equal Price, and a weighed product never merges; adding the same
            // product twice at Qty 1 leaves one line with ItemCnt 2.
            int Row = FindIndex(s => s.BuyType == ProdBuyType.Sale && s.ProdNo == Prod.ProdNo && !Prod.IsWeigh && s.TastList == null && !s.CustomPrice && s.Discount == 100 && sys.IsEqual(s.Price, Prod.Price));
            if (Row < 0) Row = AddLine(DepNo, new ProdBuyMeta(Prod));
            this[Row].AddItemCnt(Qty);
            return Row;
        }

        public int Add(string DepNo, ProdMeta Prod, ProdTastItemList Tast)
        {
            int Row = AddLine(DepNo, new ProdBuyMeta(Prod));
            // Set before SetTast, so that the recompute inside SetTast prices exactly one unit.
            this[Row].ItemCnt = 1;
            this[Row].SetTast(Tast);
            return Row;
        }

        public int Add(string DepNo, PackInfoMeta Pack, PackProdList Prod)
        {
            int Row = AddLine(DepNo, new ProdBuyMeta(Pack, Prod));
            this[Row].SetItemCnt(1);
            return Row;
        }

        private int AddLine(string DepNo, ProdBuyMeta Item)
        {
            Item.DepNo = DepNo;
            Add(Item);
            return size() - 1;
        }

        public void DellZero()
        {
            // Needed because SetItemCnt clamps the count at 0 and leaves zero-count lines in the
            // list.
            RemoveWhere(s => s.ItemCnt <= 0);
        }

        public double GetSumNum()
        {
            return GetSum(s => s.ItemCnt);
        }

        public double GetTotalAmt()
        {
            return Math.Round(GetSum(s => s.ItemSum), 2);
        }

        // 整单金额按取整方式：到角四舍五入或抹去角以下
        public double GetSumAmt(SaleRoundTyep Type)
        {
            double Amt = GetTotalAmt();
            if (Type == SaleRoundTyep.Jiao) return Math.Round(Amt, 1, MidpointRounding.AwayFromZero);
            // Example: 12.39 becomes 12.3; the tiny addend keeps a product that lands just under a
            // whole number in binary from dropping a further 0.1.
            if (Type == SaleRoundTyep.Floor) return Math.Floor(Amt * 10 + 0.000001) / 10;
            return Amt;
        }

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
