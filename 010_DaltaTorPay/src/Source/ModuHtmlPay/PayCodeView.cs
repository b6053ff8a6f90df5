/*
 * Runs a single payment by scanned code in a small dialog. The user types or scans a code, and
 * Enter starts PayCodeOpera.Pay. Status callbacks then move the bound entity between Wait,
 * Progress and Err until a Complete status closes the dialog with success. A LockOpera stops a
 * second payment from starting while one is running; a failed status or Retry releases it. A
 * Remedy selector lists earlier waiting trades that can be resumed instead.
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
using System.Collections.Generic;
using System.Windows.Forms;
using static ModuHandlePay.PayCodeStateOpera;
using static ModuInterPay.PayCodeOpera;

namespace DaltaTorPay
{
    internal class PayCodeView : BaseHtmlView, IPayCodeView
    {
        private IBaseHtmlInfo m_PayView;
        private TouchHtmlView m_ViewFrom;
        private SyemOpera m_SyemOpera;
        private PayCodeOpera m_CodeOpera;
        private LockOpera m_LockOpera;
        private ExchMeta m_ExchInfo;
        private PayMeta m_PayInfo;
        private ProdBuyList m_ProdList;
        private bool m_LimitCodeDisc;
        /// <summary>
        /// Bound to the template by InitBind; ShowView creates a fresh one for each display, so it
        /// must exist before the view is initialized.
        /// </summary>
        private EntityMeta m_Entity;

        public PayCodeView(IBaseHtmlInfo PayView, ProdBuyList ProdList, bool LimitCodeDisc)
        {
            m_PayView = PayView;
            m_ProdList = ProdList;
            m_LimitCodeDisc = LimitCodeDisc;
        }

        bool IPayCodeView.ShowView(ExchMeta ExchInfo, PayMeta PayInfo)
        {
            m_ExchInfo = ExchInfo;
            m_PayInfo = PayInfo;
            m_Entity = new EntityMeta();
            m_Entity.PayAmt = PayInfo.PayAmt;

            if (!ShowDialog(m_PayView, PayInfo.PayName)) return false;
            return true;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this);
            m_ViewFrom.SetStyle(HtmlDialogStyle.NotButton);
            m_ViewFrom.SetClosingCall(OnClosing);
            InitBind();
            SetFromSize(500, 300);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_LockOpera = new LockOpera();
            m_SyemOpera = new SyemOpera(m_Connect);
            m_CodeOpera = new PayCodeOpera(m_Connect);
            var HtmlView = m_ViewFrom.GetHtmlView();
            HtmlView.Control.SetEdit("PayCode", new HtmlEditStyle
            {
                OnKeyDown = OnPayCodeKeyDown,
            });
            HtmlView.Focus.SetDefaultFocus("PayCode");
            HtmlView.Event.AddClick("Cancel", OnCancelClick);
            HtmlView.Event.AddClick("Retry", OnRetryClick);
            HtmlView.Widget.SetSelect("Remedy", "", OnRemedyList, OnRemedyPay);
            HtmlView.BindData(m_Entity);
        }

        private void OnCancelClick(string ID, HtmlEventArgs Event)
        {
            HideView(false);
        }

        /// <summary>
        /// Releasing the lock and returning to Wait lets the user scan a new code after a failed
        /// attempt.
        /// </summary>
        private void OnRetryClick(string ID, HtmlEventArgs Event)
        {
            m_LockOpera.Release();
            SetPayState(StateType.Wait, "");
        }

        /// <summary>
        /// Goods sent with the payment. A product list wins. Otherwise, when LimitCodeDisc is set,
        /// a single placeholder line covering the whole amount is sent with NotDisc true; in every
        /// other case the result is null. Example: PayAmt 25 gives one item with count 1, price 25
        /// and sum 25.
        /// </summary>
        private GoodsList GetItemList()
        {
            if (m_ProdList != null) return m_ProdList.ToItemList();
            if (m_LimitCodeDisc)
            {
                GoodsList ItemList = new GoodsList();
                GoodsMeta Goods = new GoodsMeta();
                Goods.ItemNo = "empty";
                Goods.ItemName = "物品";
                Goods.ItemCnt = 1;
                Goods.ItemPrice = m_PayInfo.PayAmt;
                Goods.ItemSum = m_PayInfo.PayAmt;
                Goods.ItemType = GoodsType.Other;
                Goods.NotDisc = true;
                ItemList.Add(Goods);
                return ItemList;
            }
            return null;
        }

        /// <summary>
        /// Every state change goes through here, so the tip, the state and the refreshed template
        /// stay in step.
        /// </summary>
        private void SetPayState(StateType State, string PayTip)
        {
            m_Entity.PayTip = PayTip;
            m_Entity.State = State;
            m_ViewFrom.RefreshData();
        }

        private smap OnRemedyList()
        {
            PayCodeStateOpera Opera = new PayCodeStateOpera(m_Connect);
            // Lists waiting trades for this shop, pay number and amount, limited by the
            // PayCodeRemedyDay config value. Keys are TradeNo, and labels show the exchange number
            // and the time on two lines.
            var List = Opera.GetWaitList(ModuConfig.Config.ShopNo, m_PayInfo.PayNo, m_PayInfo.PayAmt, m_SyemOpera.GetConfigInt("PayCodeRemedyDay"));
            return List.Tosmap(s => s.TradeNo, s => s.ExchNo + "\n" + s.OptTime);
        }

        /// <summary>
        /// Resumes the chosen trade. Unlike StartPay it does not take the lock, and it sends goods
        /// only when a product list exists.
        /// </summary>
        private void OnRemedyPay(HtmlEventArgs Event, string TradeNo)
        {
            SetPayState(StateType.Progress, "Progress");
            GoodsList ItemList = null;
            if (m_ProdList != null)
                ItemList = m_ProdList.ToItemList();
            m_CodeOpera.Remedy(TradeNo, ModuConfig.Config.ShopNo, m_ExchInfo.ExchNo, m_PayInfo, OnPayStateCall, ItemList);
        }

        /// <summary>
        /// Only Enter with a non-empty value starts a payment; the value is stored as the PayCode
        /// of the shared PayMeta.
        /// </summary>
        private void OnPayCodeKeyDown(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;
            if (Value == "") return;
            m_PayInfo.PayCode = Value;
            StartPay();
        }

        private void StartPay()
        {
            // If the lock is already held a payment is running, so the key press is ignored.
            if (!m_LockOpera.Lock()) return;
            SetPayState(StateType.Progress, "支付中...");
            GoodsList ItemList = GetItemList();
            m_CodeOpera.Pay(ModuConfig.Config.ShopNo, m_ExchInfo.ExchNo, m_PayInfo, OnPayStateCall, ItemList);
        }

        /// <summary>
        /// Status callback from PayCodeOpera, handled inside Invoke before it touches the view.
        /// Complete closes with true, and the two waiting statuses stay in Progress and show the
        /// message. Any other status releases the lock and shows an error, so Retry or a new code
        /// can follow.
        /// </summary>
        private void OnPayStateCall(PayCodeStateMeta Re)
        {
            Invoke(() =>
            {
                if (Re.State == PayCodeState.Complete)
                {
                    HideView(true);
                }
                else if (Re.State == PayCodeState.PayWait)
                {
                    SetPayState(StateType.Progress, Re.Err);
                }
                else if (Re.State == PayCodeState.QueryConfirmWait)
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

        private bool OnClosing()
        {
            // Closing is refused while a payment is in progress.
            if (m_Entity.IsProgress) return false;
            return true;
        }

        private enum StateType
        {
            Wait,
            Progress,
            Err
        }

        /// <summary>
        /// The Is* flags let the template show the part that matches State.
        /// </summary>
        private class EntityMeta : BaseMeta
        {
            public double PayAmt { get; set; }
            public string PayCode { get; set; }
            public string PayTip { get; set; }
            public StateType State { get; set; }
            public bool IsWait { get { return State == StateType.Wait; } }
            public bool IsProgress { get { return State == StateType.Progress; } }
            public bool IsErr { get { return State == StateType.Err; } }
        }
    }
}
