/*
 * Product record whose catalogue fields are filled by the smap constructor from rows such as
 * ProdOpera's Dict_ProdInfo query. Beside these it holds flags and figures for weighing, specs,
 * packages and sales.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 商品资料
    public class ProdMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public string CateNo { get; set; } = "";
        /// <summary>
        /// PinYin is not a Dict_ProdInfo column; ProdOpera computes it from the name before it
        /// builds products.
        /// </summary>
        public string PinYin { get; set; } = "";
        public string ProdUnit { get; set; } = "";
        public int ExpDay { get; set; }
        public int State { get; set; }
        public double Price { get; set; }
        public double PackWeigh { get; set; }    //称重时扣除的包装重量
        public string BarCode { get; set; } = "";
        public string ProdTast { get; set; } = "";   //口味组
        public string SpecNo { get; set; } = "";     //同规格组
        public string ProdImg { get; set; } = "";
        public bool IsWeigh { get; set; }
        public bool IsSpec { get; set; }
        public bool IsPack { get; set; }             //套餐（ProdNo 为套餐编号）
        public double WeighQty { get; set; }         //称得的数量
        public ProdRoundType RoundType { get; set; }
        public double BuyQty { get; set; }           //销量
        /// <summary>
        /// WeighBox is a public field, not a property, with no initializer, so it stays null until
        /// it is assigned.
        /// </summary>
        public ProdBoxList WeighBox;

        public ProdMeta()
        {
        }

        public ProdMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
