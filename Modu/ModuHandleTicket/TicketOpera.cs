/*
 * Loads tickets from the server database by joining each ticket with its type, then attaches a
 * TicketTypeMeta built from the joined columns. GetTicketInfo, GetTicketList and TicketVirtQuery
 * all go through the shared Query helper with different conditions.
 */
using ModuBase;
using ModuData;

namespace ModuHandleTicket
{
    // 券：Ticket_Info，类别 Ticket_TypeInfo
    public class TicketOpera
    {
        private BaseDB m_DB;

        public TicketOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        /// <summary>
        /// The inner join gives each row its type's name, discount and usage limits; a ticket whose
        /// type row is missing is left out.
        /// </summary>
        internal static string InfoSql = "SELECT i.*, t.TypeName AS TicketName, t.DiscType, t.TakeDisc, t.TakeMoney, t.LeastAmt, t.PayShop FROM Ticket_Info i JOIN Ticket_TypeInfo t ON t.TypeNo = i.TicketType";

        internal static TicketInfoList Query(BaseDB DB, string Where, smap Param)
        {
            TicketInfoList List = new TicketInfoList();
            List.AddRange(DB.GetSqlQuery(InfoSql + " WHERE " + Where + " ORDER BY i.TicketNo", Param));
            foreach (TicketInfoMeta Item in List.each()) Item.Type = new TicketTypeMeta() { TypeNo = Item.TicketType, TypeName = Item.TicketName, DiscType = Item.DiscType, TakeMoney = Item.TakeMoney, TakeDisc = Item.TakeDisc };
            return List;
        }

        // 没有为 null
        public TicketInfoMeta GetTicketInfo(string TicketNo)
        {
            return Query(m_DB, "i.TicketNo = @TicketNo", new smap("TicketNo", TicketNo)).GetTop();
        }

        // 券号是券类别编号（不记号的券，可一次录多张）
        public bool IsTicketNoCode(string TicketNo)
        {
            return m_DB.GetSqlTable("Ticket_TypeInfo", "TypeNo", new DBWhere("TypeNo", TicketNo), null).size() > 0;
        }

        // 该类别未发放的前 Num 张券
        public TicketInfoList GetTicketList(string TypeNo, int Num)
        {
            TicketInfoList List = Query(m_DB, "i.TicketType = @TypeNo AND i.State = 0", new smap("TypeNo", TypeNo));
            while (List.size() > Num) List.RemoveAt(List.size() - 1);
            return List;
        }
    }
}
