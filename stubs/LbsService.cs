// 替身（stand-in）：地图地点搜索（LBS）。不联网：在自带的一小份地址表中按关键字找名称或地址，
// 按与给定经纬度（"经度,纬度"）的远近排序
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandIn
{
    public class LbsPlace
    {
        public string ID, Name, City, Address, Location;
    }

    public static class LbsService
    {
        private static readonly LbsPlace[] s_List =
        {
            new LbsPlace { ID = "L001", Name = "阳光花园", City = "上海市", Address = "浦东新区张杨路1200号", Location = "121.5210,31.2300" },
            new LbsPlace { ID = "L002", Name = "阳光大厦", City = "上海市", Address = "徐汇区漕溪北路88号", Location = "121.4370,31.1920" },
            new LbsPlace { ID = "L003", Name = "世纪公园", City = "上海市", Address = "浦东新区锦绣路1001号", Location = "121.5510,31.2160" },
            new LbsPlace { ID = "L004", Name = "人民广场", City = "上海市", Address = "黄浦区人民大道120号", Location = "121.4750,31.2320" },
            new LbsPlace { ID = "L005", Name = "滨江花园", City = "上海市", Address = "浦东新区滨江大道2000号", Location = "121.5050,31.2400" },
            new LbsPlace { ID = "L006", Name = "西湖新村", City = "杭州市", Address = "西湖区北山街30号", Location = "120.1500,30.2600" },
        };

        public static List<LbsPlace> Search(string Keyword, string Location)
        {
            double[] From = ToPoint(Location);
            return s_List.Where(s => s.Name.Contains(Keyword) || s.Address.Contains(Keyword))
                .OrderBy(s => { double[] To = ToPoint(s.Location); return Math.Pow(To[0] - From[0], 2) + Math.Pow(To[1] - From[1], 2); })
                .ToList();
        }

        private static double[] ToPoint(string Location)
        {
            string[] Part = (Location ?? "").Split(',');
            double X = 0, Y = 0;
            if (Part.Length == 2)
            {
                double.TryParse(Part[0], NumberStyles.Float, CultureInfo.InvariantCulture, out X);
                double.TryParse(Part[1], NumberStyles.Float, CultureInfo.InvariantCulture, out Y);
            }
            return new[] { X, Y };
        }
    }
}
