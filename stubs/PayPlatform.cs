// 替身（stand-in）：支付平台——美团券（Meituan）、抖音券（Douyin）、有赞储值卡与优惠券（YouzanCard、YouzanTicket）、
// 扫码支付网关（Code）。没有平台可连：什么都没有登记时，查券答"不存在"、扣款答"用户未支付"。
// 只有测试自己的调用（Register）能登记一张券、一张卡或一个已付款的付款码；核销、扣款后即作废（再查为"已使用"）。
using System.Collections.Generic;

namespace StandIn
{
    public static class PayPlatform
    {
        private static readonly Dictionary<string, Dictionary<string, string>> m_Item = new Dictionary<string, Dictionary<string, string>>();

        // 登记：Service 为平台名，Code 为券码、卡码或付款码，Info 为平台返回的字段（如 Price、Money、Balance）
        public static void Register(string Service, string Code, Dictionary<string, string> Info)
        {
            lock (m_Item) m_Item[Service + "|" + Code] = new Dictionary<string, string>(Info);
        }

        public static Dictionary<string, string> Query(string Service, string Code, out string Err)
        {
            lock (m_Item)
            {
                Dictionary<string, string> Info;
                Err = !m_Item.TryGetValue(Service + "|" + Code, out Info) ? "券码 " + Code + " 不存在" : Info.ContainsKey("Used") ? "券码 " + Code + " 已使用" : "";
                return Err == "" ? new Dictionary<string, string>(Info) : null;
            }
        }

        // 核销、扣款：经过一段网络往返，成功后作废
        public static bool Pay(string Service, string Code, double Amount, out string Err)
        {
            System.Threading.Thread.Sleep(100);
            lock (m_Item)
            {
                Dictionary<string, string> Info;
                if (!m_Item.TryGetValue(Service + "|" + Code, out Info) || Info.ContainsKey("Used"))
                {
                    Err = "用户未支付";
                    return false;
                }
                Info["Used"] = Amount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                Err = "";
                return true;
            }
        }
    }
}
