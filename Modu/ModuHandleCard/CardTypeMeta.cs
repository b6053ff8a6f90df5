/*
 * One card type's settings: how it is found and read, its discount and points rules, its password
 * rule, and which shops may take payment with it.
 */
using ModuBase;
using ModuInterCard;

namespace ModuHandleCard
{
    // 卡种：Card_TypeInfo
    public class CardTypeMeta : BaseMeta
    {
        public string TypeName { get; set; } = "";
        public CardPassType PassType { get; set; }
        public string TypeNo { get; set; } = "";
        public int DiscType { get; set; }
        public int ScoreType { get; set; }
        public CardReadType ReadType { get; set; }     //新发的卡
        public CardFindType FindType { get; set; }
        public string PayShop { get; set; } = "";    //可支付的门店，逗号分隔，空为不限
        public double ScoreRate { get; set; }           //每元消费所得积分
    }
}
