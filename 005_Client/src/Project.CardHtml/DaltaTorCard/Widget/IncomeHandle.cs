/*
 * Loads the recharge options a card or card type can use into an EntityMeta for the page to bind
 * to. When the shop's CardIncomeCustom setting is on, a custom-amount entry numbered "*" is
 * appended. It also works out which payment types to hide for a chosen option, and builds a
 * custom-amount recharge record.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleCard;
using ModuHandlePay;

namespace DaltaTorCard.Widget
{
    class IncomeHandle
    {
        private ConnectManag m_Connect;
        private SyemOpera m_SyemOpera = null;
        private CardIncomeOpera m_IncomeOpera = null;
        private EntityMeta m_Entity;
        public IncomeHandle(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_SyemOpera = new SyemOpera(Connect);
            m_IncomeOpera = new CardIncomeOpera(Connect);
            m_Entity = new EntityMeta();
        }

        public EntityMeta GetEntity() => m_Entity;

        /// <summary>
        /// Queries options for a specific card, while the overload below queries by card type with
        /// the Manag source. Both replace the whole list, so earlier check marks are lost.
        /// </summary>
        public void UpIncomeList(CardInfoMeta CardInfo)
        {
            var List = m_IncomeOpera.GetIncomeList(Config.ShopNo, CardInfo);
            m_Entity.IncomeList = new IncomeEntityList(List.ToVmap());
            if (m_SyemOpera.GetMultConfigBool(Config.ShopNo, "CardIncomeCustom"))
            {
                m_Entity.IncomeList.Add(new IncomeEntityMeta { IncomeNo = "*", IncomeName = "自定义金额" });
            }
        }

        public void UpIncomeList(string CardType)
        {
            var List = m_IncomeOpera.GetIncomeList(Config.ShopNo, CardType , CardSourceType.Manag);
            m_Entity.IncomeList = new IncomeEntityList(List.ToVmap());
            if (m_SyemOpera.GetMultConfigBool(Config.ShopNo, "CardIncomeCustom"))
            {
                m_Entity.IncomeList.Add(new IncomeEntityMeta { IncomeNo = "*", IncomeName = "自定义金额" });
            }
        }

        /// <summary>
        /// 获取支付隐藏列表
        /// </summary>
        public vstring GetHidePayList(CardIncomeMeta Income)
        {
            var ListHide = new smap("1");
            if (Income.LimitPay == "") return ListHide.GetKay();

            var ListPay = sys.sepam(Income.LimitPay, ',');
            var o = new PayTypeOpera(m_Connect);
            var ListType = o.GetPayTypeList();
            foreach (var t in ListType.each())
            {
                if (ListPay.find(t.PayNo))
                { }
                else ListHide.Add(t.PayNo, "");
            }
            return ListHide.GetKay();
        }

        /// <summary>
        /// Builds a recharge for the given amount with the donation amount, months, product, ticket
        /// and benefit set to zero or empty, and with no payment limit.
        /// </summary>
        public CardIncomeMeta GetCustomIncome(double IncomeAmt)
        {
            var Income = new CardIncomeMeta();
            Income.IncomeNo = "";
            Income.IncomeName = "自定义充值";
            Income.IncomeAmt = IncomeAmt;
            Income.DonateAmt = 0;
            Income.DonateMonth = 0;
            Income.DonateProd = "";
            Income.DonateTicket = "";
            Income.DonateBene = "";
            Income.LimitPay = "";
            return Income;
        }


        public class EntityMeta : BaseMeta
        {
            public IncomeEntityList IncomeList { get; set; }
        }
    }
}
