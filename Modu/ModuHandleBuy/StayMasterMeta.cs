namespace ModuHandleBuy
{
    // 挂单：Buy_StayMaster
    public class StayMasterMeta : BuySeatMeta
    {
        public string SID { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public BuyStayType StayType { get; set; }
        public string UserName { get; set; } = "";
        public string UserMobile { get; set; } = "";
        public string OptTime { get; set; } = "";
    }
}
