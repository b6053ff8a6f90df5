/*
 * Builds the display model for a card and keeps the user's selections on it. TicketEntityMeta
 * wraps ticket data with display strings for amount, unit, name and expiry. CardInfoHandle gives
 * every query and operation object the same connection. GetEntity loads the card and attaches its
 * type, tickets, benefits, tags and income plans, then stores the result. The later methods all
 * read that stored entity, so GetEntity must run first or they fail on a null reference.
 */
using ModuBase;
using ModuData;
using ModuHandleCard;
using ModuHandleTicket;
using ModuConfig;
using System.Linq;

namespace DaltaTorCard.Widget
{
    class TicketEntityMeta : TicketInfoMeta
    {
        /// <summary>
        /// 券额或折扣名称。如折扣显示95折，则AmtName=95，用以显示在HTML控件上
        /// </summary>
        public string AmtName
        {
            get
            {
                // Discount tickets show the discount value and amount tickets show the money
                // value. Give tickets show fixed text, and any other type shows an empty string.
                if (DiscType == TicketDiscType.Dis)
                    return TakeDisc.ToStr();
                else if (DiscType == TicketDiscType.Amt)
                    return TakeMoney.ToStr();
                else if (DiscType == TicketDiscType.Give)
                    return "提货";
                else
                    return "";
            }
        }
        /// <summary>
        /// 券额或折扣单位,如折扣显示95折，则AmtUnit=折
        /// </summary>
        public string AmtUnit
        {
            get
            {
                // Pairs with AmtName. Give tickets and unknown types get an empty unit, so only
                // the name is displayed.
                if (DiscType == TicketDiscType.Dis)
                    return "折";
                else if (DiscType == TicketDiscType.Amt)
                    return "元";
                else
                    return "";
            }
        }
        /// <summary>
        /// 券名称
        /// </summary>
        public string TicketName
        {
            get
            {
                // A missing Type yields an empty name instead of throwing.
                if (Type == null)
                    return "";
                else
                    return Type.TypeName;
            }
        }
        /// <summary>
        /// 券截至有效期提示
        /// </summary>
        public string ValidTip { get { return FormatText.TimeExpireTip(ValidTime); } }
        public TicketEntityMeta() { }
        /// <summary>
        /// Copies all values from the source ticket, then takes DiscType from its Type rather than
        /// the copied value. TicketInfo.Type must not be null here. ValidTime is reformatted after
        /// the copy, so the formatting applies to whatever value was copied in.
        /// </summary>
        public TicketEntityMeta(TicketInfoMeta TicketInfo)
        {
            SetValue(TicketInfo.GetValue());
            Type = TicketInfo.Type;
            DiscType = TicketInfo.Type.DiscType;
            ValidTime = sys.FormatDay(ValidTime);
        }
    }

    /// <summary>
    /// 卡信息处理控件
    /// </summary>
    class CardInfoHandle
    {
        private ConnectManag m_Connect = null;
        private CardOpera m_CardOpera = null;
        private TicketVirtQuery m_VirtQuery = null;
        private CardBeneOpera m_BeneOpera = null;
        private CardBeneQuery m_BeneQuery = null;
        private CardTagOrder m_TagOrder = null;
        private CardIncomeOpera m_IncomeOpera = null;
        /// <summary>
        /// Holds the entity from the most recent GetEntity call. Selection and tag changes mutate
        /// this object in place.
        /// </summary>
        private CardEntityMeta m_Entity = null;

        public CardInfoHandle(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_CardOpera = new CardOpera(Connect);
            m_VirtQuery = new TicketVirtQuery(Connect);
            m_BeneOpera = new CardBeneOpera(Connect);
            m_BeneQuery = new CardBeneQuery(Connect);
            m_TagOrder = new CardTagOrder(Connect);
            m_IncomeOpera = new CardIncomeOpera(Connect);
        }

        private CardEntityMeta NewEntity(string CardNo)
        {
            // Card info is fetched first because its CardType and the entity itself feed the type
            // lookup and the income query. Each following step queries the connection again.
            CardInfoMeta Entity = m_CardOpera.GetCardInfo(CardNo);
            CardEntityMeta NewEntity = new CardEntityMeta(Entity);
            NewEntity.Type = m_CardOpera.CardTypeInfo.GetInfo(Entity.CardType);
            NewEntity.SetTicket(m_VirtQuery.QueryCardTicket(CardNo));
            NewEntity.SetBene(m_BeneQuery.QueryCardBene(CardNo), m_BeneOpera.GetBeneMap());
            NewEntity.SetTag(m_TagOrder.GetTag(CardNo), m_CardOpera.CardTagInfo.GetList());
            NewEntity.SetIncome(m_IncomeOpera.GetIncomeList(Config.ShopNo, Entity));
            return NewEntity;
        }

        /// <summary>
        /// 匹配卡信息
        /// </summary>
        /// <param name="CardNo"></param>
        /// <returns></returns>
        public CardEntityMeta GetEntity(string CardNo)
        {
            // Replaces any earlier entity, so selections made on the previous card are dropped.
            m_Entity = NewEntity(CardNo);
            return m_Entity;
        }

        /// <summary>
        /// 设置所选券类型
        /// </summary>
        /// <param name="TicketType"></param>
        public void SetTicketCurrent(string TicketType)
        {
            m_Entity.SetTicketCurrent(TicketType);
        }

        /// <summary>
        /// 标签切换，
        /// 存在则删除
        /// 不存在则新增
        /// </summary>
        /// <param name="TagNo"></param>
        public void TagSwitch(string TagNo)
        {
            TagEntityMeta TagInfo = m_Entity.TagList.Where(x => x.TagNo == TagNo
              ).GetTop();
            // An unknown TagNo does nothing.
            if (TagInfo == null)
                return;

            if (TagInfo.IsActive)
            {
                // The remote change is made before the local flag flips. If the call throws,
                // IsActive keeps its old value.
                m_TagOrder.DelTag(m_Entity.CardNo, TagNo);
                TagInfo.IsActive = false;
            }
            else
            {
                m_TagOrder.AddTag(m_Entity.CardNo, TagNo);
                TagInfo.IsActive = true;
            }
        }

        /// <summary>
        /// 权益选择
        /// </summary>
        /// <param name="IncomeNo"></param>
        public void IncomeCheck(string IncomeNo)
        {
            // Makes the choice single-select by number. For IncomeNo "B" in a list A, B, C, only B
            // ends up checked, and a number not in the list unchecks every item.
            m_Entity.IncomeList.ForEach(x => x.IsCheck = x.IncomeNo == IncomeNo);
            m_Entity.IncomeGift = m_Entity.IncomeList.Where(x => x.IsCheck
              ).GetTop().GetGiftTip();
        }

        /// <summary>
        /// 获取当前选中的权益方案
        /// </summary>
        /// <returns></returns>
        public CardIncomeMeta GetIncome()
        {
            return m_Entity.IncomeList.Where(x => x.IsCheck).GetTop();
        }
    }
}
