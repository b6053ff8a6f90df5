/*
 * Lists a card's current benefits with one parameterised query.
 */
using ModuBase;
using ModuData;

namespace ModuHandleCard
{
    // 卡上未过期的权益
    public class CardBeneQuery
    {
        private BaseDB m_DB;

        public CardBeneQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public BeneCardInfoList QueryCardBene(string CardNo)
        {
            // ValidTime >= CURDATE() keeps benefits that expire today, and the results run soonest
            // expiry first.
            return new BeneCardInfoList(m_DB.GetSqlQuery("SELECT BeneNo, ValidTime FROM Card_Bene WHERE CardNo = @CardNo AND ValidTime >= CURDATE() ORDER BY ValidTime", new smap("CardNo", CardNo)));
        }
    }
}
