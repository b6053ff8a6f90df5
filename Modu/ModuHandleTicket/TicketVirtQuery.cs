/*
 * Lists a member card's usable virtual tickets (State 1) through TicketOpera's shared query,
 * ordered by ticket number.
 */
using ModuBase;
using ModuData;

namespace ModuHandleTicket
{
    // 会员卡的电子券
    public class TicketVirtQuery
    {
        private BaseDB m_DB;

        public TicketVirtQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public TicketInfoList QueryCardTicket(string CardNo)
        {
            return TicketOpera.Query(m_DB, "i.CardNo = @CardNo AND i.State = 1", new smap("CardNo", CardNo));
        }
    }
}
