/*
 * Lists the active top-up plans that fit a shop and card type, smallest IncomeAmt first.
 */
using ModuBase;
using ModuData;

namespace ModuHandleCard
{
    // 门店可用的充值方案：卡种为空或相同，门店 ShopInfo 为空或含本店
    public class CardIncomeOpera
    {
        private BaseDB m_DB;

        public CardIncomeOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public CardIncomeList GetIncomeList(string ShopNo, CardInfoMeta CardInfo)
        {
            // Uses the card's own type.
            return GetIncomeList(ShopNo, CardInfo.CardType, CardSourceType.Manag);
        }

        // 方案都在收银台用，Source 只有 Manag
        public CardIncomeList GetIncomeList(string ShopNo, string CardType, CardSourceType Source)
        {
            // State = 1 keeps active plans, and FIND_IN_SET matches ShopNo only as a whole entry
            // of the comma list; a null CardType is sent as "", so only plans without a type
            // match.
            string Text = "SELECT * FROM Card_IncomeInfo WHERE State = 1 AND (CardType = '' OR CardType = @CardType) AND (ShopInfo = '' OR FIND_IN_SET(@ShopNo, ShopInfo)) ORDER BY IncomeAmt";
            return new CardIncomeList(m_DB.GetSqlQuery(Text, new smap("CardType", CardType ?? "", "ShopNo", ShopNo)));
        }
    }
}
