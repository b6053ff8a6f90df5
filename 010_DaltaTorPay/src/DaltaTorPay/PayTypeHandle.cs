/*
 * Supplies the pay type buttons and the list of further pay types. Both are filtered by a hide
 * list taken from BuyPayMoney.HidePayList or set later by SetHidePay. Quick pay types follow the
 * three fixed types on the button list, and non-quick ones go to the further list. Surplus lookups
 * and other-payment amounts are passed through to the Other part of the shared BuyPayMoney.
 */
using ModuConfig;
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using ModuViewBind;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;

namespace DaltaTorPay {
    //////////////////////////////////////////////////////////////////////////////////////

    // 支付类型管理类
    //
    //////////////////////////////////////////////////////////////////////////////////////
    class PayTypeHandle {
        //////////////////////////////////////////////////////////////////////////////////////
        private BuyPayMoney m_PayData;
        private smap m_HidePayList = new smap();
        //////////////////////////////////////////////////////////////////////////////////////
        public PayTypeHandle(BuyPayMoney Money) {
            m_PayData = Money;
            if (Money.HidePayList != null) SetHidePay(Money.HidePayList);
        }

        public void SetHidePay(vstring PayList) {
            // Turns the hidden pay numbers into a map so that find can test membership.
            m_HidePayList = PayList.Tosmap("");
        }

        public PayTypeEntityList GetViewData() {
            var PayView = new PayTypeEntityList();

            // Cash "0", card "1" and ticket "2" come first unless hidden.
            if (!m_HidePayList.find("0")) {
                PayView.Add("0", "现金");
            }
            if (!m_HidePayList.find("1")) {
                PayView.Add("1", "卡支付");
            }
            if (!m_HidePayList.find("2")) {
                PayView.Add("2", "券支付");
            }

            PayTypeList List = m_PayData.Other.GetPayTypeList();

            foreach (var cx in List.each()) {
                // Buttons show only quick pay types that are not interface calls and are not
                // hidden.
                if (!cx.IsQuick) continue;

                if (cx.InterMode == PayInterMode.InterCall) continue;

                if (m_HidePayList.find(cx.PayNo)) continue;

                PayView.Add(cx);
            }
            // This entry is always added last and is labelled as further payment types.
            PayView.Add("Add", "更多支付");
            return PayView;
        }

        public PayTypeMeta GetPayType(string PayNo) {
            return m_PayData.Other.GetPayType(PayNo);
        }

        public bool VerifAdd(string PayNo, out string Err) {
            return m_PayData.VerifAddPayNo(PayNo, out Err);
        }
        //-----------------

        private bool IsShowPayType(PayTypeMeta Item) {
            // Interface-call pay types are left out of the further list, except the two pay
            // numbers below.
            if (Item.InterMode != PayInterMode.InterCall) return true;

            if (Item.PayNo == "9708") return true;
            if (Item.PayNo == "9709") return true;

            return false;
        }

        public smap GetOtherPayList() {
            smap PayList = new smap();

            smap OtherMap = m_PayData.Other.GetOtherPayMap();

            PayTypeList TypeList = m_PayData.Other.GetPayTypeList();

            foreach (var cx in TypeList.each()) {
                // The further list excludes quick types, hidden types, types already in the other
                // payment map and types failing VerifRelated. The VerifRelated error text is not
                // used.
                if (cx.IsQuick) continue;

                if (!IsShowPayType(cx)) continue;
                if (OtherMap.find(cx.PayNo)) continue;

                if (!m_PayData.Other.VerifRelated(cx.PayNo, out string Err)) continue;

                if (m_HidePayList.find(cx.PayNo)) continue;

                PayList.Add(cx.PayNo, cx.PayName);
            }
            return PayList;
        }

        public double GetSurplusAmt(string PayNo, out string DllPayNo) {
            return m_PayData.Other.GetSurplusAmt(PayNo, out DllPayNo);
        }

        public void SetOtherAmt(PayOtherMeta PayMeta, string DllPayNo) {
            // A pay number returned by GetSurplusAmt is removed before the new amount is set, so
            // both payments do not remain.
            if (!DllPayNo.IsNullOrEmpty()) {
                m_PayData.Other.DllOther(DllPayNo);
            }

            m_PayData.Other.SetOtherAmt(PayMeta);
        }
    }
}
