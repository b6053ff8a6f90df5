/*
 * Held order: the seat fields of BuySeatMeta plus its SID, hold type and time.
 */
namespace ModuHandleBuy
{
    // 挂单：Buy_StayMaster
    public class StayMasterMeta : BuySeatMeta
    {
        public string SID { get; set; } = "";
        public BuyStayType StayType { get; set; }
        public string OptTime { get; set; } = "";
    }
}
