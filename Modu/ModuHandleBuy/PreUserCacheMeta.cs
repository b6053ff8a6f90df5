/*
 * One recent customer, with the contact fields and the SID of their order.
 */
using ModuBase;

namespace ModuHandleBuy
{
    // 近期预订的顾客（Buy_PreMaster）
    public class PreUserCacheMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string UserName { get; set; } = "";
        public string UserMobile { get; set; } = "";
        public string UserAddress { get; set; } = "";
    }
}
