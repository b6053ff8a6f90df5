using ModuBase;

namespace ModuHandleBase
{
    // 商品资料
    public class ProdMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public string CateNo { get; set; } = "";
        public string PinYin { get; set; } = "";
        public string ProdUnit { get; set; } = "";
        public int ExpDay { get; set; }
        public int State { get; set; }
        public double Price { get; set; }
        public double PackWeigh { get; set; }    //称重时扣除的包装重量

        public ProdMeta()
        {
        }

        public ProdMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
