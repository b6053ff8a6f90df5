/*
 * Runs a place search by keyword and location and copies each hit into an address record. When
 * there are no hits it returns null and keeps an error message, which GetErr reads.
 */
using ModuData;
using StandIn;

namespace ModuCloud
{
    // 地址查询：地图地点搜索，按门店经纬度排序
    public class AddresOpera
    {
        private string m_Err = "";

        public AddresOpera(ConnectManag Connect)
        {
        }

        public string GetErr()
        {
            return m_Err;
        }

        // Location 为"经度,纬度"；找不到为 null
        public LbsAddressList QueryAddress(string Keyword, string Location)
        {
            LbsAddressList Result = new LbsAddressList();
            foreach (LbsPlace Place in LbsService.Search(Keyword, Location))
            {
                // Maps field for field; House is not set here and keeps its default.
                Result.Add(new LbsAddressMeta() { ID = Place.ID, Name = Place.Name, City = Place.City, Address = Place.Address, Location = Place.Location });
            }
            if (Result.size() > 0) return Result;
            // For example, keyword X with no hits leaves 找不到地址：X for GetErr.
            m_Err = "找不到地址：" + Keyword;
            return null;
        }
    }
}
