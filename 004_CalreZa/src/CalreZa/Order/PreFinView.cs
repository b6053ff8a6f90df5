/*
 * Touch dialog for picking up a pre-order. It binds the handle's entity when opened. On confirm it
 * checks the order and extends tracking info. It then saves at once when nothing is owed, or opens
 * one of two pay dialogs that save through OnPayConfirm.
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
    internal class PreFinView : BaseHtmlView
    {
        private TouchHtmlView m_ViewFrom;
        private ProdTrackWidget m_TrackWidget;

        private PreFinHandle m_Handle;
        private string m_SID;

        public PreFinView(string SID)
        {
            m_SID = SID;
        }

        public override void InitControl()
        {
            // OnConfirm is passed in here. InitBind, called next, needs m_ViewFrom already set for
            // GetHtmlView.
            m_ViewFrom = new TouchHtmlView(this, "预订提货", OnConfirm);
            InitBind();
            SetFromSize(700, 580);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_Handle = new PreFinHandle(m_Connect, m_SID);
            m_TrackWidget = new ProdTrackWidget(this);

            var view = m_ViewFrom.GetHtmlView();
            view.BindData(m_Handle.GetEntity());
        }

        private bool OnConfirm()
        {
            if (!m_Handle.VerifFin(out var Err))
                return ToastView.Show(this, Err);

            // A false here stops the pickup, and this method shows no toast of its own.
            if (!m_TrackWidget.ExtendTrackInfo(m_Handle.GetDepNo(), m_Handle.GetDetail()))
                return false;

            // 0 表示零售，>0 表示应收，不存在小于0，无法零售
            var payAmt = m_Handle.GetFinPayAmt();
            // Only an exact 0 skips payment; GetFinPayAmt clamps negative amounts to 0.
            if (payAmt == 0) // 零售
            {
                if (!m_Handle.SaveFin(m_Handle.NewFinInfo(), out Err))
                {
                    return ToastView.Show(this, Err);
                }
            }
            else
            {
                // The discount path gets the product list and the delivery fee. The other path
                // gets the consume total and the amount still owed.
                if (m_Handle.IsFinDisc())
                {
                    var PayFinView = new PayFinView(OnPayConfirm, m_Handle.GetProdBuyList(), m_Handle.GetDeliverFee());
                    if (!PayFinView.ShowDialog(this, ""))
                        return false;
                }
                else
                {
                    var PayOtherView = new PayOtherView(OnPayConfirm, m_Handle.GetConsume(), payAmt, ExchType.Fin);
                    if (!PayOtherView.ShowDialog(this, ""))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Callback that turns a paid PayList into a save. The compiler matches each dialog's
        /// callback to the overload that fits its delegate type.
        /// </summary>
        private bool OnPayConfirm(PayList PayList, object Tag, out string Err)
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
        /// Variant for dialogs that return a filled PreFinInfoMeta; SaveFin still resets its order
        /// and detail.
        /// </summary>
        private bool OnPayConfirm(PreFinInfoMeta FinInfo, out string Err)
        {
            if (!m_Handle.SaveFin(FinInfo, out Err))
            {
                return false;
            }
            return true;
        }
    }
}
