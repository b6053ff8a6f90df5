/*
 * Runs the same pickup flow as PreFinView, but from an existing BaseView instead of its own
 * dialog. Pay views open as flyouts, and a pickup with nothing owed asks for confirmation first.
 */
using ModuBase;
using ModuClientControl;
using ModuClientView;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandlePay;
using CalreZa.Fin;
using DaltaTorPay;
using ModuInterBuy;
using ModuViewBox;
using TorteRia;

namespace CalreZa.Order
{
    internal class PreFinViewOld
    {
        private BaseView m_BaseView;
        private ProdTrackWidget m_TrackWidget;

        private PreFinHandle m_Handle;

        public PreFinViewOld(BaseView View, string SID)
        {
            m_BaseView = View;
            // The handle and the tracking widget share the host view's connection and window.
            m_Handle = new PreFinHandle(View.m_Connect, SID);
            m_TrackWidget = new ProdTrackWidget(View);
        }

        public bool PreFin()
        {
            if (!m_Handle.VerifFin(out var Err))
                return ToastView.Show(m_BaseView, Err);

            if (!m_TrackWidget.ExtendTrackInfo(m_Handle.GetDepNo(), m_Handle.GetDetail()))
                return false;

            // 0 表示零售，>0 表示应收，不存在小于0，无法零售
            var payAmt = m_Handle.GetFinPayAmt();
            // Nothing is owed here, but the user must still confirm before the pickup is saved.
            if (payAmt == 0) // 零售
            {
                if (!MessageView.Confirm("是否确认提货？"))
                    return false;

                if (!m_Handle.SaveFin(m_Handle.NewFinInfo(), out Err))
                {
                    return ToastView.Show(m_BaseView, Err);
                }

                return true;
            }

            if (m_Handle.IsFinDisc())
            {
                var PayFinView = new PayFinView(OnFinConfirm, m_Handle.GetProdBuyList(), m_Handle.GetDeliverFee());
                // Returns what the flyout reports, so the caller learns whether the pickup was
                // saved through OnFinConfirm.
                return PayFinView.ShowFlyout(m_BaseView);
            }

            var PayOtherView = new PayOtherView(OnFinConfirm, m_Handle.GetConsume(), payAmt, ExchType.Fin);
            return PayOtherView.ShowFlyout(m_BaseView);
        }

        /// <summary>
        /// PayList path: a fresh info from NewFinInfo carries the payments into SaveFin.
        /// </summary>
        private bool OnFinConfirm(PayList PayList, object Tag, out string Err)
        {
            var FinInfo = m_Handle.NewFinInfo();
            FinInfo.PayList = PayList;
            if (!m_Handle.SaveFin(FinInfo, out Err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Path for a caller-built info; its order and detail are replaced inside SaveFin.
        /// </summary>
        private bool OnFinConfirm(PreFinInfoMeta FinInfo, out string Err)
        {
            if (!m_Handle.SaveFin(FinInfo, out Err))
            {
                return false;
            }
            return true;
        }
    }
}
