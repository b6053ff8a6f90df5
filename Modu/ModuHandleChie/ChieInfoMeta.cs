/*
 * One key customer's identity, contacts and home shop.
 */
using ModuBase;

namespace ModuHandleChie
{
    // 大客户信息
    public class ChieInfoMeta : BaseMeta
    {
        public string ChieNo { get; set; } = "";
        public string ChieName { get; set; } = "";
        public string Mobile { get; set; } = "";
        public string ContactName { get; set; } = "";
        public string ContactMobile { get; set; } = "";
        public string ShopNo { get; set; } = "";
    }
}
