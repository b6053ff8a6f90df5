/*
 * Ticket entity that copies a TicketInfoMeta's values into itself and keeps the source in
 * TicketInfo. Display names for discount type, amount and unit are derived from that source.
 * IsCheck, IsErr and ErrTip serve selection views. Both non-default constructors reformat
 * ValidTime through sys.FormatDay after copying, and TicketEntityList builds one entity per
 * TicketPayMeta.
 */
using ModuBase;
using ModuHandleTicket;

namespace DaltaTorPay
{
    /// <summary>
    /// 实体:电子券
    /// </summary>
    internal class TicketEntityMeta : TicketInfoMeta
    {
        /// <summary>
        /// This is null after the default constructor, and every derived name dereferences it.
        /// </summary>
        public TicketInfoMeta TicketInfo;

        public string DiscName
        {
            get
            {
                // Rate gives the discount label and Money gives the cash label. Any other DiscType
                // yields an empty string.
                if (TicketInfo.DiscType == TicketDiscType.Rate) return "折扣";
                if (TicketInfo.DiscType == TicketDiscType.Money) return "现金";
                if (TicketInfo.DiscType == TicketDiscType.Money) return "提货";

                return "";
            }
        }

        public string AmtName
        {
            get
            {
                // A Rate ticket shows TakeDisc and a Money ticket shows TakeMoney, as text.
                if (TicketInfo.DiscType == TicketDiscType.Rate) return TicketInfo.TakeDisc.ToStr();
                if (TicketInfo.DiscType == TicketDiscType.Money) return TicketInfo.TakeMoney.ToStr();
                if (TicketInfo.DiscType == TicketDiscType.Money) return "提货";

                return "";
            }
        }

        public string AmtUnit
        {
            get
            {
                // The unit follows the same DiscType split, with an empty string for other types.
                if (TicketInfo.DiscType == TicketDiscType.Rate) return "折";
                if (TicketInfo.DiscType == TicketDiscType.Money) return "元";

                return "";
            }
        }

        public string TypeName => TicketInfo.TicketName;

        public bool IsCheck { get; set; }

        public bool IsErr { get; set; }

        public string ErrTip { get; set; }

        //--------------------------------------------

        public TicketEntityMeta()
        {
        }

        public TicketEntityMeta(TicketPayMeta TicketPay)
        {
            SetValue(TicketPay.TicketInfo.GetValue());
            TicketInfo = TicketPay.TicketInfo;
            // ValidTime is reformatted after SetValue, so it replaces the raw copied value.
            ValidTime = sys.FormatDay(ValidTime);
        }

        public TicketEntityMeta(TicketInfoMeta TicketInfo)
        {
            SetValue(TicketInfo.GetValue());
            this.TicketInfo = TicketInfo;
            ValidTime = sys.FormatDay(ValidTime);
        }
    }

    //-----------------------------------------

    /// <summary>
    /// 列表:电子券
    /// </summary>
    internal class TicketEntityList : BaseMetaList<TicketEntityMeta>
    {
        public TicketEntityList()
        {
        }

        public TicketEntityList(TicketPayList TicketList)
        {
            // Entities are added in TicketPayList order, and each one is built through the
            // TicketPayMeta constructor.
            foreach (TicketPayMeta TicketPay in TicketList.each())
            {
                Add(new TicketEntityMeta(TicketPay));
            }
        }
    }
}
