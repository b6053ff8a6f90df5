/*
 * Everything one top-up needs, passed as a whole to CardIncomeOrder.SaveIncome.
 */
using ModuBase;
using ModuHandleGive;
using ModuHandlePay;

namespace ModuHandleCard
{
    // 一次充值：卡、方案、选定的赠品、付款
    public class CardIncomeInfoMeta : BaseMeta
    {
        public CardInfoMeta CardInfo;
        public CardIncomeMeta IncomeInfo;
        public GiveInfoList GiveList;
        public PayList PayList;
    }
}
