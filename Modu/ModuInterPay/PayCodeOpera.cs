/*
 * Runs payment-code charges and remedies. A trade is recorded as waiting, the platform call runs
 * on a thread-pool thread, and Finish marks success and then invokes the callback on that same
 * thread, so UI callers must switch threads themselves.
 */
using System;
using System.Threading;
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandlePay;
using StandIn;

namespace ModuInterPay
{
    // 扫码支付网关（微信、支付宝、扫呗…）：付款码扣款、补单，记入 Pay_CodeState；结果在工作线程回调
    public class PayCodeOpera
    {
        private PayCodeStateOpera m_StateOpera;
        private BaseDB m_DB;

        public PayCodeOpera(ConnectManag Connect)
        {
            m_StateOpera = new PayCodeStateOpera(Connect);
            m_DB = Connect.GetServerDB();
        }

        public void Pay(string ShopNo, string ExchNo, PayMeta PayInfo, Action<PayCodeStateMeta> Call, GoodsList ItemList)
        {
            string TradeNo = sys.GetSID("C");
            // The waiting record is written before the charge starts, so Remedy can later find the
            // PayCode by TradeNo.
            m_StateOpera.AddWait(ShopNo, PayInfo.PayNo, ExchNo, TradeNo, PayInfo.PayCode, PayInfo.PayAmt);
            ThreadPool.QueueUserWorkItem(s =>
            {
                string Err;
                bool Paid = PayPlatform.Pay("Code", PayInfo.PayCode, PayInfo.PayAmt, out Err);
                Finish(TradeNo, Paid, Err, Call);
            });
        }

        // 补单：平台上该交易的付款码已付款即完成
        public void Remedy(string TradeNo, string ShopNo, string ExchNo, PayMeta PayInfo, Action<PayCodeStateMeta> Call, GoodsList ItemList)
        {
            // Reads the stored PayCode on the calling thread; a missing trade gives Paid false
            // with the "not found" text in Err.
            smap Trade = m_DB.GetSqlTable("Pay_CodeState", "PayCode", new DBWhere("TradeNo", TradeNo), null).GetTop();
            ThreadPool.QueueUserWorkItem(s =>
            {
                string Err = "交易 " + TradeNo + " 不存在";
                bool Paid = Trade != null && PayExtendOpera.Query("Code", Trade["PayCode"], true, out Err) != null;
                Finish(TradeNo, Paid, Err, Call);
            });
        }

        private void Finish(string TradeNo, bool Paid, string Err, Action<PayCodeStateMeta> Call)
        {
            // Only success updates the stored state; a failed charge leaves the waiting record as
            // it was.
            if (Paid) m_StateOpera.SetComplete(TradeNo);
            Call(new PayCodeStateMeta() { State = Paid ? PayCodeState.Complete : PayCodeState.Fail, Err = Paid ? "" : Err });
        }
    }
}
