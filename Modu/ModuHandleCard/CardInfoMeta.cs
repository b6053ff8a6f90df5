/*
 * A member card row plus what the current lookup decided about that card.
 */
using ModuBase;
using ModuInterCard;

namespace ModuHandleCard
{
    // 会员卡：Card_Info；ReadSource、VerifPass 为本次查找的结果
    public class CardInfoMeta : BaseMeta
    {
        public string CardNo { get; set; } = "";
        public string CardType { get; set; } = "";
        public string Name { get; set; } = "";
        public string Mobile { get; set; } = "";
        public string CardPass { get; set; } = "";
        /// <summary>
        /// Copied from the card type by CardLaunchOrder.NewCardInfoMeta, and 0 when the type is
        /// unknown.
        /// </summary>
        public CardReadType ReadType { get; set; }
        /// <summary>
        /// Top-ups raise the stored value through the UPDATE in SaveIncome, not through this
        /// property.
        /// </summary>
        public double Balance { get; set; }
        public double Score { get; set; }
        public string CardID { get; set; } = "";     //写入卡片的卡内码
        public CardSexType Sex { get; set; }
        public string IDCard { get; set; } = "";
        public string Address { get; set; } = "";
        public string BirthDate { get; set; } = "";
        public string LaunchTime { get; set; } = "";
        public int State { get; set; }                //见 CardOpera.GetStateTypeMap

        public CardSourceType ReadSource { get; set; }
        /// <summary>
        /// Like ReadSource and Type, this is not among the columns CardLaunchOrder.Launch writes.
        /// </summary>
        public bool VerifPass { get; set; }
        public CardTypeMeta Type;      //卡种（取了才有）
    }
}
