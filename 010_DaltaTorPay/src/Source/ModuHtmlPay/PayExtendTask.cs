/*
 * Runs a payment that needs no code entry: as soon as the dialog is built it calls
 * PayExtendOpera.Pay and waits for status callbacks. Complete closes with success, and waiting
 * statuses keep the progress view. A failure or a null status releases the lock and shows the
 * message, after which Retry starts the payment again. The lock stops a second Pay call while one
 * is running.
 */
using ModuBase;
using ModuClientView;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandlePay;
using ModuInterPay;
using TorteRia;
using System;
using static ModuHandlePay.PayCodeStateOpera;
using static ModuInterPay.PayExtendOpera;

namespace DaltaTorPay
{
    public class PayExtendTask : BaseHtmlView, IPayCodeView
    {
        private IBaseHtmlInfo m_PayView;
        private TouchHtmlView m_ViewFrom;
        private ExchMeta m_ExchInfo;
        private PayMeta m_PayInfo;
        private ProdBuyList m_ProdList;
        private PayExtendOpera m_ExtendOpera;
        private LockOpera m_LockOpera;
        /// <summary>
        /// A new EntityMeta starts in Progress, the first value of StateType, so closing is blocked
        /// from the moment it is created.
        /// </summary>
        private EntityMeta m_Entity;

        public PayExtendTask(IBaseHtmlInfo PayView, ProdBuyList ProdList)
        {
            m_PayView = PayView;
            m_ProdList = ProdList;
        }

        bool IPayCodeView.ShowView(ExchMeta ExchInfo, PayMeta PayInfo)
        {
            m_ExchInfo = ExchInfo;
            m_PayInfo = PayInfo;
            m_Entity = new EntityMeta();
            if (!ShowDialog(m_PayView, PayInfo.PayName)) return false;
            return true;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this);
            m_ViewFrom.SetStyle(HtmlDialogStyle.NotButton);
            m_ViewFrom.SetClosingCall(OnClosing);
            InitBind();
            // Payment starts here without waiting for user input, after InitBind has created the
            // lock and the opera it needs.
            StartPay();
            SetFromSize(500, 300);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_LockOpera = new LockOpera();
            m_ExtendOpera = new PayExtendOpera(m_Connect);
            var HtmlView = m_ViewFrom.GetHtmlView();
            HtmlView.Event.AddClick("Cancel", OnCancelClick);
            HtmlView.Event.AddClick("Retry", OnRetryClick);
            HtmlView.BindData(m_Entity);
        }

        private void SetPayState(StateType State, string PayTip)
        {
            m_Entity.PayTip = PayTip;
            m_Entity.State = State;
            m_ViewFrom.RefreshData();
        }

        private void StartPay()
        {
            if (!m_LockOpera.Lock()) return;
            SetPayState(StateType.Progress, "支付中...");
            GoodsList ItemList = null;
            if (m_ProdList != null)
                ItemList = m_ProdList.ToItemList();
            m_ExtendOpera.Pay(ModuConfig.Config.ShopNo, m_ExchInfo, m_PayInfo, OnPayStateCall, ItemList);
        }

        /// <summary>
        /// A null status is treated as a failure with its own message and is not dereferenced.
        /// </summary>
        private void OnPayStateCall(PayExtendStateMeta Re)
        {
            Invoke(() =>
            {
                if (Re == null)
                {
                    m_LockOpera.Release();
                    SetPayState(StateType.Err, "返回数据异常");
                }
                else if (Re.State == PayExtendState.Complete)
                {
                    HideView(true);
                }
                else if (Re.State == PayExtendState.Wait)
                {
                    SetPayState(StateType.Progress, Re.Err);
                }
                else if (Re.State == PayExtendState.QueryWait)
                {
                    SetPayState(StateType.Progress, Re.Err);
                }
                else
                {
                    m_LockOpera.Release();
                    SetPayState(StateType.Err, Re.Err);
                }
            });
        }

        private void OnCancelClick(string ID, HtmlEventArgs Event)
        {
            HideView(false);
        }

        /// <summary>
        /// Retry calls StartPay directly; it gets past the lock only because the error branches
        /// released it.
        /// </summary>
        private void OnRetryClick(string ID, HtmlEventArgs Event)
        {
            StartPay();
        }

        private bool OnClosing()
        {
            if (m_Entity.IsProgress) return false;
            return true;
        }

        /// <summary>
        /// There is no Wait state: the dialog is either paying or showing an error.
        /// </summary>
        private enum StateType
        {
            Progress,
            Err
        }

        private class EntityMeta : BaseMeta
        {
            public string PayTip { get; set; }
            public StateType State { get; set; }
            public bool IsProgress { get { return State == StateType.Progress; } }
            public bool IsErr { get { return State == StateType.Err; } }
        }
    }
}
