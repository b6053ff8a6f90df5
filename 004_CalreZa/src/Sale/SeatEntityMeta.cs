/*
 * Adds display flags and a title to the sale's seat data.
 */
using ModuBase;
using ModuHandleBase;
using ModuHandleBuy;

namespace CalreZa.Sale
{
    //席位数据实体
    class SeatEntityMeta : BuySeatMeta
    {
        //是否打包
        public bool IsPack
        {
            get
            {
                return MealType == BuyMealType.Pack;
            }
        }

        //是否有台位
        public bool IsSeat
        {
            get
            {
                return !sys.IsNullOrEmpty(SeatNo);
            }
        }

        //聚合签名
        public string SeatTitle
        {
            get
            {
                // Without a seat the title is the plain label 桌号; otherwise SeatNo 12 with MealNum
                // 4 reads "12桌 / 4人".
                if (sys.IsNullOrEmpty(SeatNo))
                    return "桌号";
                return SeatNo + "桌 / " + BaseExtend.ToStr(MealNum) + "人";
            }
        }
    }
}
