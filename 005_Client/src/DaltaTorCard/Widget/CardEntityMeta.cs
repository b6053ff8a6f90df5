/*
 * Extends a card record with lists and summaries for a card detail view: tickets, ticket counts
 * per type, benefits, tags and recharge options. The Set methods each rebuild one list from a
 * service result. SetTicketCurrent reads TicketList, so it depends on SetTicket having run first.
 * The counts and the active-tag list are computed on each read, so they follow whatever list is
 * currently assigned.
 */
using ModuBase;
using ModuHandleCard;
using ModuHandleTicket;

namespace DaltaTorCard.Widget
{
    class CardEntityMeta : CardInfoMeta
    {
        public string CardTypeName { get => Type == null ? "" : Type.TypeName; }

        /// <summary>
        /// Gives how long ago the card was launched as a text in days, months or years, using the
        /// day difference between today and LaunchTime. For example, 20 gives 20 days, 45 gives
        /// 45/30 = 1 month, and 390 gives 1 year because 390 % 365 = 25 is under 30. 400 gives 1
        /// year 1 month, since 35 / 30 = 1. A value of 0 or less returns a fixed "today" text, and
        /// an empty LaunchTime returns a fixed "unknown" text.
        /// </summary>
        public string Gender
        {
            get
            {
                if (sys.IsNullOrEmpty(LaunchTime)) return "未知";
                int ManDay = sys.GetDayDiff(sys.GetDay(), LaunchTime);
                if (ManDay <= 0) return "今天";
                if (ManDay < 31) return ManDay + "天";
                if (ManDay < 365) return (ManDay / 30) + "个月";
                if (ManDay % 365 < 30) return ManDay / 365 + "年";
                return ManDay / 365 + "年" + ((ManDay % 365) / 30) + "个月";
            }
        }

        public int TicketCount { get => TicketList == null ? 0 : TicketList.size(); }
        public int BeneCount { get => BeneList  == null ? 0 : BeneList.size(); }

        public BaseMetaList<TicketEntityMeta> TicketList { get; set; }
        public BaseMetaList<SummaryMeta> TicketSum { get; set; }
        public BaseMetaList<TicketEntityMeta> TicketCurrent { get; set; }

        public BaseMetaList<BeneEntityMeta> BeneList { get; set; }

        public BaseMetaList<TagEntityMeta> TagList { get; set; }
        public BaseMetaList<TagEntityMeta> TagActive
        {
            // The filter runs on each read, so the result follows any IsActive changes made after
            // SetTag.
            get => TagList == null ? null : TagList.Where(s => s.IsActive);
        } 

        public bool IsIncomeCustom { get; set; }
        public BaseMetaList<IncomeEntityMeta> IncomeList { get; set; }

        public string IncomeGift {  get; set; }

        public class SummaryMeta : BaseMeta
        {
            public string Kay { get; set; }
            public string Name { get; set; }
            public int Num { get; set; }
        }

        public CardEntityMeta() { }

        public CardEntityMeta(CardInfoMeta CardInfo)
        {
            // Copies the shared fields first, then overwrites BirthDate with the sys.FormatDay
            // form whenever the source has one.
            SetValue(CardInfo);
            if (!sys.IsNullOrEmpty(CardInfo.BirthDate)) BirthDate = sys.FormatDay(CardInfo.BirthDate);
        }

        public void SetTicket(TicketInfoList List)
        {
            TicketList = new BaseMetaList<TicketEntityMeta>();
            foreach (var o in List.each()) 
            {
                TicketList.Add(new TicketEntityMeta(o));
            }

            // Maps each ticket's Type.TypeNo to its TypeName, so a group's display name is found
            // by using its TicketType key.
            var TypeName = List.Tosmap(s => s.Type.TypeNo, s => s.Type.TypeName);
            TicketSum = new BaseMetaList<SummaryMeta>();
            // Each ticket adds the value 1 under its TicketType, and the group's value becomes
            // Num. For example, three tickets of type A and one of type B give two rows, with Num
            // 3 and 1.
            foreach (var o in List.GroupBy(s => s.TicketType, s => 1).each())
            {
                TicketSum.Add(new SummaryMeta { Kay = o.Key, Name = TypeName[o.Key], Num = (int)o.Value });

            }
        }

        public void SetTicketCurrent(string TicketType)
        {
            if (sys.IsNullOrEmpty(TicketType))
            { 
                // An empty type means no filter, so TicketCurrent refers to the same list object
                // as TicketList rather than to a filtered copy.
                TicketCurrent = TicketList;
                return;
            }

            TicketCurrent = TicketList.Where(s => s.TicketType == TicketType);
        }

        public void SetBene(BeneCardInfoList List,smap BeneMap)
        {
            BeneList = new BaseMetaList<BeneEntityMeta>();
            foreach (var o in List.each())
            {
                var Be = new BeneEntityMeta();
                Be.SetValue(o);
                // BeneName is filled from BeneMap using each entry's BeneNo.
                Be.BeneName = BeneMap[o.BeneNo];
                BeneList.Add(Be);
            }
        }

        public void SetTag(vstring Tag,CardTagList List)
        {
            // Tag holds the card's active tag numbers, and each tag in List is flagged active when
            // its TagNo is found among them.
            var Active = Tag.Tosmap();
            TagList = new BaseMetaList<TagEntityMeta>();
            foreach (var o in List.each()) 
            {
                var Tag2 = new TagEntityMeta();
                Tag2.TagNo = o.TagNo;
                Tag2.TagName = o.TagName;
                Tag2.IsActive = Active.find(o.TagNo);

                TagList.Add(Tag2);
            }
        }

        public void SetIncome(CardIncomeList List)
        { 
            IncomeList = new BaseMetaList<IncomeEntityMeta>();
            foreach (var o in List.each())
            {
                var In = new IncomeEntityMeta();
                In.SetValue(o);
                IncomeList.Add(In);
            }
        }
    }
}
