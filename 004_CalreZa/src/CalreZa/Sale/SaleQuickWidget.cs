/*
 * Sends a scanned or typed code to a handler chosen by its prefix or shape, shows the matching
 * dialog, and returns whether the code was handled. QuickView tests the code in a fixed order and
 * the first match wins: "PreFin/", "DrawGive/", a 23-character "DG" code, "BuyCache/",
 * "DaySeqPlay/", a Douyin link, a 12-digit code, then tickets accepted by
 * BuyExtendOrder.VerifCode. For example, "PreFin/ABC" opens pickup for order "ABC". Pickup paths
 * first confirm the current shift is still active. Error paths return false or the result of
 * ToastView.Show.
 */
using System;
using System.Windows.Forms;
using ModuData;
using ModuBase;
using ModuControl;
using ModuClientView;
using ModuViewBox;
using ModuClientControl;
using TorteRia;
using DaltaTorCard;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCorp;
using ModuHandleGive;
using ModuHandleCard;
using ModuConfig;
using ModuHandleDict;
using DaltaTorGive;
using CalreZa.Order;
using ModuInterBuy;
using ModuCloud;

namespace CalreZa.Sale
{
    /// <summary>
    /// ShopSales_Buy.frm -> btnTempView 快速视图
    /// 小票条码扫描、快速展示界面
    /// </summary>
    class SaleQuickWidget
    {
        /// <summary>
        /// 销售数据
        /// </summary>
        private ISaleBuyData m_SaleInter;

        /// <summary>
        /// 数据连接
        /// </summary>
        private ConnectManag m_Connect;

        private BaseView m_BaseView;

        private SyemOpera m_SyemOpera;

        /// <summary>
        /// Only the base view and its connection are taken from Inter; every handler uses them.
        /// </summary>
        public SaleQuickWidget(ISaleBuyData Inter)
        {
            m_BaseView = Inter.GetBaseView();
            m_Connect = m_BaseView.m_Connect;
            m_SyemOpera = new SyemOpera(m_Connect);
        }

        /// <summary>
        /// Returns true only when every character is 0–9, so "123456789012" gives true and "12a4"
        /// gives false; an empty string also gives true.
        /// </summary>
        private static bool isNaN(String str)
        {
            for (int i = 0; i < str.Length; i++)
            {
                char cc = str[i];
                if (cc < '0' || cc > '9') return false;
            }
            return true;
        }

        /// <summary>
        /// 条码核销|快速视图
        /// </summary>
        public bool QuickView(String Code)
        {
            //预订提货
            if (sys.SubString(Code, 0, 7) == "PreFin/") return PreFin(sys.SubString(Code, 7));

            //抽奖,兑奖[检查]
            if (sys.SubString(Code, 0, 9) == "DrawGive/") return DrawGive(sys.SubString(Code, 9));
            //抽奖,兑奖[检查激活码]
            if (sys.SubString(Code, 0, 2) == "DG" && Code.Length == 23) return DrawGive(Code);
            //条码,扫描[是否退款检查]
            if (sys.SubString(Code, 0, 9) == "BuyCache/")
            {
                // BuyCache codes are recognised but reported as not handled, so the caller goes on
                // with its own search.
                return false;
            }
            //缓存接单,扫描[是否退款检查]
            if (sys.SubString(Code, 0, 11) == "DaySeqPlay/") return BuyDaySeq(sys.SubString(Code, 11));
            //抖音券
            if (Code.Length > 25 && Code.IndexOf("https://v.douyin.com/") == 0)
            {
                //关闭烽火台模式
                if (m_SyemOpera.GetConfigBool("DouyinNotCodeFin")) return false;

                // Douyin links must be longer than 25 characters and start with the link prefix;
                // the DouyinNotCodeFin config turns this path off.
                return DouyinFin(Code);
            }
            //美团券
            if (Code.Length == 12 && isNaN(Code))
            {
                // Any 12-digit code is treated as a Meituan ticket and never reaches the ticket
                // check below.
                return MeituanTicket(Code);
            }
            //小票核销
            if (BuyExtendOrder.VerifCode(Code)) return CodeFin(Code);

            // False tells the caller the code was not handled, for example text that fits no
            // pattern.
            return false;
        }

        /// <summary>
        /// Stops if the shift in Config.ShiftSID has already been handed over for this shop.
        /// </summary>
        private bool VerifShift()
        {
            ShiftBuyOpera opera = new ShiftBuyOpera(m_BaseView.m_Connect);
            if (!opera.VerifActivityShift(Config.ShopNo, Config.ShiftSID))
            {
                return ToastView.Show(m_BaseView, "当前班次已交接,请重新登录！");
            }
            return true;
        }

        private bool CodeFin(String Code)
        {
            string Err;
            BuyExtendOrder opera = new BuyExtendOrder(Config.ShopNo, m_Connect);
            // CodeQuery returns null when the code is not found, which is passed on quietly; it
            // returns "" with Err for a reported failure; otherwise it returns the pre-order SID.
            String sid = opera.CodeQuery(Code, out Err);

            if (sid == null) return false;
            if (sid == "") return ToastView.Show(m_BaseView, Err);
            if (!VerifShift()) return false;
            if (!PreFin(sid)) return false;
            // The code is marked as used only after the pickup dialog returns true, so a cancelled
            // pickup leaves it usable.
            if (!opera.Fin(Code, ref Err)) return ToastView.Show(m_BaseView, "核销失败," + Err);
            return true;
        }

        /// <summary>
        /// 预订提货
        /// </summary>
        private bool PreFin(String SID)
        {
            BuyPreQuery opera = new BuyPreQuery(m_Connect);
            // The order must exist before the shift check and dialog; its ExchNo goes in the
            // dialog title.
            PreMasterMeta MasterMeta = opera.GetOrderInfo(SID);
            if (MasterMeta == null) return ToastView.Show(m_BaseView, "单号不存在！" + SID);
            if (!VerifShift()) return false;

            PreFinView vpForm = new PreFinView(SID);
            return vpForm.ShowDialog(m_BaseView, "预订提货 " + MasterMeta.ExchNo);
        }

        /// <summary>
        /// 抽奖,兑奖
        /// </summary>
        private bool DrawGive(String Code)
        {
            string Err;
            GiveDraw opera = new GiveDraw(m_Connect);
            GiveDraw.DrawMeta DrawInfo = opera.FindDraw(Code);
            if (!opera.VerifGive(DrawInfo, out Err))
            {
                ToastView.Show(m_BaseView, Err);
                return false;
            }
            // The give plan is built from the draw's items; the user picks in GiveSelectView, and
            // only the first selected gift (GetTop) is saved.
            GivePlanMeta PlanMeta = new GiveCalcu(m_Connect, Config.ShopNo).GetGivePlan(DrawInfo.Master.DrawNo, DrawInfo.Master.DrawName, ModuHandleDisc.DiscGive.GetDiscGive(DrawInfo.DrawItem));
            GiveSelectView vdForm = new GiveSelectView(PlanMeta);
            if (!vdForm.ShowDialog(m_BaseView, "奖品选择")) return false;

            GiveInfoMeta GiveMeta = vdForm.GetGiveList().GetTop();
            if (!opera.SaveGive(Config.ShopNo, DrawInfo, GiveMeta))
            {
                ToastView.Show(m_BaseView, "保存失败！");
                return false;
            }
            return true;
        }

        private bool BuyDaySeq(String Code)
        {
            // An empty sequence returns false; otherwise the sequence is played by TTS and counted
            // as handled.
            if (Code == "") return false;

            TtsDaySeqOpera opera = new TtsDaySeqOpera();
            opera.Play(Code);
            return true;
        }

        private bool DouyinFin(string Code)
        {
            DouyinFinHandle opera = new DouyinFinHandle(m_Connect);
            string Err;
            //解析抖音券
            if (!opera.Init(Code, out Err)) return ToastView.Show(m_BaseView, Err);

            CodeFinView CodeFinForm = new CodeFinView(opera);
            return CodeFinForm.ShowDialog(m_BaseView, "抖音券提货");
        }

        private bool MeituanTicket(string Code)
        {
            MeituanFinHandle opera = new MeituanFinHandle(m_Connect);
            string Err;
            //解析美团券
            if (!opera.Init(Code, out Err)) return ToastView.Show(m_BaseView, Err);

            CodeFinView CodeFinForm = new CodeFinView(opera);
            return CodeFinForm.ShowDialog(m_BaseView, "美团券提货");
        }
    }
}
