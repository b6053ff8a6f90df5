/*
 * Supplies the price options for analysis reports. There is one grade, keyed by the product-data
 * column "Price" and labelled 零售价. The plan and average-price maps are always empty. The
 * constructor keeps nothing from the connection.
 */
using ModuBase;
using ModuData;

namespace ModuHandlePrice
{
    // 价格选项（分析报表的指定价格）：价格等级只有商品资料的零售价；本项目没有价格方案与加权平均价方案的表
    public class PriceOpera
    {
        public PriceOpera(ConnectManag Connect)
        {
        }

        // 等级 → 名称（Dict_ProdInfo 的价格列）
        public smap GetGradeMap()
        {
            // The key is the column name and the value is the label shown.
            return new smap("Price", "零售价");
        }

        public smap GetPlanMap()
        {
            return new smap();
        }

        public smap GetPlanMap(vstring GradeNo)
        {
            return new smap();
        }

        public map<string, string> GetAvePlanMap()
        {
            return new map<string, string>();
        }
    }
}
