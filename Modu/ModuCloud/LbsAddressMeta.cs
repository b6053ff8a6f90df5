/*
 * Address record built from a search hit; Location is kept in the string form the search returns.
 */
using ModuBase;

namespace ModuCloud
{
    // 地图地点；House 为门牌（用户填写）
    public class LbsAddressMeta : BaseMeta
    {
        public string ID { get; set; } = "";
        public string Name { get; set; } = "";
        public string City { get; set; } = "";
        public string Address { get; set; } = "";
        public string Location { get; set; } = "";
        public string House { get; set; } = "";
    }
}
