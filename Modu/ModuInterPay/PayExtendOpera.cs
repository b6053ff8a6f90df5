/*
 * Carries out third-party payments when an order is saved. Pay records a waiting row through
 * PayCodeStateOpera. Then, on a thread-pool thread, it redeems each code from GetPayCode on the
 * platform named by GetService, marks the row complete on success and reports through Call. Query
 * looks a code up, or in Used mode accepts only an already-used code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandlePay;
using StandIn;

namespace ModuInterPay
{
    // 第三方支付的执行（保存单据时）：按付款方式到平台核销券、扣卡，记入 Pay_CodeState；结果在工作线程回调
    public class PayExtendOpera
    {
        private PayCodeStateOpera m_StateOpera;

        public PayExtendOpera(ConnectManag Connect)
        {
            m_StateOpera = new PayCodeStateOpera(Connect);
        }

        // 平台名：美团券 9805、抖音券 9815、有赞券 9819、有赞卡 9824，其它以付款方式编号为名
        internal static string GetService(string PayNo)
        {
            // Payment numbers not in the table pass through as their own platform name.
            return new smap("9805", "Meituan", "9815", "Douyin", "9819", "YouzanTicket", "9824", "YouzanCard").Get(PayNo, PayNo);
        }

        // 平台查询：Used 为 true 时只认已核销的（补单）
        internal static smap Query(string Service, string Code, bool Used, out string Err)
        {
            Dictionary<string, string> Info = PayPlatform.Query(Service, Code, out Err);
            if (Used)
            {
                // Used mode inverts success: only a platform error ending in "已使用" passes, and the
                // result then holds just Code; a code the platform still accepts is reported as
                // having no pending payment.
                Err = Err.EndsWith("已使用") ? "" : "券码 " + Code + " 没有待补的支付";
                if (Err == "") Info = new Dictionary<string, string>() { { "Code", Code } };
            }
            if (Err != "") return null;
            smap Data = new smap();
            foreach (var Item in Info) Data.Add(Item.Key, Item.Value);
            return Data;
        }

        // 要核销的券码、卡号（补单的券不再核销）
        private static vstring GetPayCode(PayMeta PayInfo)
        {
            smap Extend = PayInfo.Extend ?? new smap();
            if (PayInfo.PayNo == "9815") return sys.separ(Extend["Code"], ',');
            if (PayInfo.PayNo == "9819") return new vstring(Extend["Code"]);
            if (PayInfo.PayNo == "9824") return new vstring(Extend["CardNo"]);
            vstring Code = new vstring();
            // For other payment numbers PayInfo holds comma-separated items; each is split on '*'
            // and GetTop of the parts is the code. Codes listed in Extend Remedy are then removed,
            // a step the three platform cases skip.
            foreach (string Item in sys.separ(PayInfo.PayInfo, ',').each()) Code.Add(sys.separ(Item, '*').GetTop());
            Code.RemoveAll(sys.separ(Extend["Remedy"], ',').Contains);
            return Code;
        }

        public void Pay(string ShopNo, ExchMeta ExchInfo, PayMeta PayInfo, Action<PayExtendStateMeta> Call, GoodsList ItemList)
        {
            string TradeNo = sys.GetSID("E");
            string RemedySID = PayInfo.Extend == null ? "" : PayInfo.Extend["RemedySID"];
            // The waiting row is written on the caller's thread, before any platform call.
            m_StateOpera.AddWait(ShopNo, PayInfo.PayNo, ExchInfo.ExchNo, TradeNo, PayInfo.PayInfo, PayInfo.PayAmt);
            ThreadPool.QueueUserWorkItem(s =>
            {
                PayExtendStateMeta Re = new PayExtendStateMeta() { State = PayExtendState.Complete };
                // A non-empty RemedySID makes no platform calls and reports Complete at once.
                if (RemedySID == "")
                {
                    string Err = "";
                    foreach (string Code in GetPayCode(PayInfo).each())
                    {
                        // Stops at the first failed code, whose Err turns the result to Fail and
                        // leaves the waiting row unmarked.
                        if (!PayPlatform.Pay(GetService(PayInfo.PayNo), Code, PayInfo.PayAmt, out Err)) break;
                    }
                    if (Err != "") Re = new PayExtendStateMeta() { State = PayExtendState.Fail, Err = Err };
                }
                if (Re.State == PayExtendState.Complete) m_StateOpera.SetComplete(TradeNo);
                // Call runs on the thread-pool thread, so view code has to switch to the UI thread
                // itself.
                Call(Re);
            });
        }
    }
}
