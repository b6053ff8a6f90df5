/*
 * One cart line. ItemSum is recomputed only in SetItemCnt, and both AddItemCnt and SetTast route
 * through it, so the amount stays in step with count, deal price, flavour surcharges and Discount.
 * RoundAmt then rounds that amount by the RoundType of ProdItem.
 */
using System;
using ModuBase;
using ModuHandleBase;

namespace ModuHandleBuy
{
    // 购物车商品行：Price 原价，ItemPrice 成交价，ItemSum 行金额（含口味加价，按折扣 Discount%）
    public class ProdBuyMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public double ItemCnt { get; set; }
        public double Price { get; set; }
        public double ItemPrice { get; set; }
        public double ItemSum { get; set; }
        public ProdBuyType BuyType { get; set; }
        public string DepNo { get; set; } = "";
        public int Discount { get; set; } = 100;
        public double CustomDiscount { get; set; }
        public double CustomFloat { get; set; }
        public bool CustomPrice { get; set; }
        public string Tast { get; set; } = "";
        public string Note { get; set; } = "";

        public ProdMeta ProdItem;
        public ProdTastItemList TastList;
        public PackProdList PackProd;

        public ProdBuyMeta()
        {
        }

        public ProdBuyMeta(ProdMeta Prod)
        {
            ProdNo = Prod.ProdNo;
            ProdName = Prod.ProdName;
            // Both prices start equal, so a new line is not listed by GetFloatList.
            Price = ItemPrice = Prod.Price;
            ProdItem = Prod;
        }

        public ProdBuyMeta(PackInfoMeta Pack, PackProdList Prod)
        {
            ProdNo = Pack.PackNo;
            ProdName = Pack.PackName;
            Price = ItemPrice = Pack.Price;
            BuyType = ProdBuyType.Pack;
            PackProd = Prod;
            // Pack lines also get a ProdItem built from the pack, so RoundAmt has a RoundType to
            // read for them.
            ProdItem = new ProdMeta() { ProdNo = Pack.PackNo, ProdName = Pack.PackName, Price = Pack.Price, IsPack = true };
        }

        public void SetItemCnt(double Cnt)
        {
            ItemCnt = Math.Max(Cnt, 0);
            // Example: ItemPrice 12, a flavour surcharge of 2, count 3 and Discount 90 give 14 × 3
            // × 90 / 100 = 37.8; a negative count is clamped to 0 and gives an amount of 0.
            ItemSum = RoundAmt((ItemPrice + GetTastPrice()) * ItemCnt * Discount / 100);
        }

        public void AddItemCnt(double Cnt)
        {
            SetItemCnt(ItemCnt + Cnt);
        }

        public void SetTast(ProdTastItemList TastList)
        {
            this.TastList = TastList;
            Tast = TastList.GetTastName();
            SetItemCnt(ItemCnt);
        }

        private double GetTastPrice()
        {
            // Each flavour adds its Price times TastQty per unit; with no flavour list there is no
            // surcharge.
            return TastList == null ? 0 : TastList.GetSum(s => s.Price * s.TastQty);
        }

        // 称重商品按商品的取整方式到角，其余到分
        public double RoundAmt(double Amt)
        {
            // The rule follows ProdItem.RoundType for any product, and with no ProdItem the amount
            // goes to two decimals; 8.37 gives 8.4 under Round and 8.3 under Floor.
            ProdRoundType Type = ProdItem == null ? ProdRoundType.None : ProdItem.RoundType;
            if (Type == ProdRoundType.Round) return Math.Round(Amt, 1, MidpointRounding.AwayFromZero);
            if (Type == ProdRoundType.Floor) return Math.Floor(Amt * 10 + 0.000001) / 10;
            return Math.Round(Amt, 2, MidpointRounding.AwayFromZero);
        }
    }
}
