/*
 * Holds the state of one card launch as bound to the page. Input fields are filled by the page,
 * while CardType, CardInfo and Income are set by LaunchHandle. Read-only properties derive display
 * values from these.
 */
using ModuBase;
using ModuHandleCard;
using DalsaRio;

namespace DaltaTorCard.Widget
{
    class LaunchEntityMeta : BaseMeta
    {
        public CardLaunchType Launch { get; set; }
        public string CardNo { get; set; }
        public string CardPass { get; set; }
        public string TypeNo { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public CardSexType Sex { get; set; }
        public string BirthYear { get; set; }
        public string BirthDay { get; set; }
        public string Address { get; set; }
        public string IDCard { get; set; }
        public RadioEntityList IssueList { get; set; }
        public CardTypeMeta CardType;
        public CardInfoMeta CardInfo;

        /// <summary>
        /// Null means no recharge goes with the launch. The Income-based properties below then give
        /// false or an empty text.
        /// </summary>
        public IncomeEntityMeta Income;
        public bool IsIncome { get => Income != null; }
        public string IncomeAmt { get => Income == null ? "" : Income.IncomeAmt.ToStr(); }
        public bool IsIncomeGift 
        {  
            get 
            {
                if (Income == null) return false;
                // A recharge that donates nothing gives an empty tip, so no gift is reported.
                if (Income.GetGiftTip() == "") return false;
                return true;
            }
        }
        public string IncomeGift { get => Income == null ? "" : Income.GetGiftTip(); }

        public bool IsMale { get => Sex == CardSexType.Male; }
        /// <summary>
        /// True only for the Device value; every other launch type gives false.
        /// </summary>
        public bool IsDevice { get => Launch == CardLaunchType.Device; }

        /// <summary>
        /// These names stay empty until a card type has been set by a lookup or by the type switch.
        /// </summary>
        public string CardTypeName
        {
            get => CardType == null ? "" : CardType.TypeName;
        }
        public string DiscTypeName
        {
            get => CardType == null ? "" : CardOpera.GetDiscTypeName(CardType.DiscType);
        }
        public string ScoreTypeName
        {
            get => CardType == null ? "" : CardOpera.GetScoreTypeName(CardType.ScoreType);
        }
    }
}
