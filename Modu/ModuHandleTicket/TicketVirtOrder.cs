/*
 * Builds unsaved virtual tickets for one give-plan line, one for each unit of Range.Num, copying
 * the type's terms and the recipient from the send details.
 */
using ModuBase;

namespace ModuHandleTicket
{
    // 新发电子券（未保存；随赠送单写入 Ticket_Info）
    public static class TicketVirtOrder
    {
        public static TicketInfoList NewVirtTicket(VirtSendMeta Send, TicketRangeMeta Range)
        {
            TicketInfoList List = new TicketInfoList();
            // A Num of zero or less yields an empty list.
            for (int i = 0; i < Range.Num; i++)
            {
                // Each ticket gets a fresh "V" serial number and a ValidTime from sys.GetDay with
                // the type's ValidDay; State is 1 only for card or mobile sends, otherwise 0.
                List.Add(new TicketInfoMeta()
                {
                    TicketNo = sys.GetSID("V"),
                    TicketType = Range.TypeNo,
                    TicketName = Range.TypeName,
                    DiscType = Range.TicketType.DiscType,
                    TakeDisc = Range.TicketType.TakeDisc,
                    TakeMoney = Range.TicketType.TakeMoney,
                    ValidTime = sys.GetDay(Range.TicketType.ValidDay),
                    State = Send.SendType == VirtSendType.SendCard || Send.SendType == VirtSendType.SendMobi ? 1 : 0,
                    CardNo = Send.CardNo,
                    Mobile = Send.Mobile
                });
            }
            return List;
        }
    }
}
