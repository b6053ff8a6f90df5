/*
 * Checks payments before saving and attaches the interaction objects that barcode and interface
 * pay types need. VerifPay first limits cash change, then requires each interface pay type to
 * carry its input. SetCodePayCall gives a PayCodeView to barcode payments and a PayExtendTask to
 * most interface payments. It then removes the interaction from a pay type whose login data is
 * missing. SetLimitCodeDisc must be called before SetCodePayCall to affect the barcode views.
 */
using ModuHandleDisc;
using ModuHandleMoney;
using ModuHandlePay;
using ModuViewBind;
using DalsaRio;
using ModuBase;
using ModuHandleBuy;
using ModuHandleTicket;
using ModuHandleCard;
using DalsaRio.Markup;
using ModuInterPay;
using ModuClientView;

namespace DaltaTorPay {
    //////////////////////////////////////////////////////////////////////////////////////

    // 支付界面内部处理
    //
    //////////////////////////////////////////////////////////////////////////////////////
    class PayInterHandle {
        //////////////////////////////////////////////////////////////////////////////////////
        private BaseView m_PayView;
        private PayTypeOpera m_PayTypeOpera;
        private BuyPayMoney m_PayData;
        /// <summary>
        /// Passed to each PayCodeView created afterwards, and false until SetLimitCodeDisc is
        /// called.
        /// </summary>
        private bool m_LimitCodeDisc = false;
        //////////////////////////////////////////////////////////////////////////////////////
        public PayInterHandle(BaseView View, BuyPayMoney Money) {
            m_PayView = View;
            m_PayTypeOpera = new PayTypeOpera(View.m_Connect);
            m_PayData = Money;

        }
        public bool VerifPay(PayList PayList, out string Err) {
            Err = "";

            // 优先验证现金找零的金额
            foreach (var cx in PayList.each()) {
                if (cx.PayType == PayModeType.Cash) {
                    // The cash line's pay info is read as a number and the pay amount subtracted
                    // to get the change. For example, 250 − 120 = 130 exceeds 100 and fails, while
                    // 220 − 120 = 100 passes.
                    if (cx.PayInfo.ToDouble() - cx.PayAmt > 100) {
                        Err = "现金找零 不能超过100元！";
                        return false;
                    }
                }
            }

            foreach (var cx in PayList.each()) {
                // Only interface pay types are checked. The first failing one puts its pay name in
                // the error and stops the loop.
                if (!PayTypeOpera.IsPayInter(cx.PayNo)) continue;

                if (!VerifPayItem(cx)) {
                    Err = cx.PayName + " 错误,请重新操作";
                    return false;
                }

            }
            return true;
        }
        // 验证支付中的某项支付是否有效
        private bool VerifPayItem(PayMeta item) {
            // Each listed pay number requires either non-empty pay info or a non-null Extend. Pay
            // numbers not listed here always pass.
            if (item.PayNo == "9801" && item.PayInfo.IsNullOrEmpty()) return false;  // 银联卡支付 输入的卡号不能为空
            if (item.PayNo == "9802" && item.PayInfo.IsNullOrEmpty()) return false; // 微信、支付宝 支付 输入的券码不能为空
            if (item.PayNo == "9803" && item.Extend == null) return false; // 线上三方支付，线上券 支付 输入的券码不能为空
            if (item.PayNo == "9806" && item.Extend == null) return false; // 红包券 支付 输入的券码或手机号不能为空
            if (item.PayNo == "9807" && item.PayInfo.IsNullOrEmpty()) return false; // 线上会员卡抵扣 输入的会员卡不能为空

            if (item.PayNo == "9705" && item.Extend == null) return false; // 微信 三方支付 输入的券码不能为空
            if (item.PayNo == "9708" && item.Extend == null) return false; // 美团点评 三方支付 输入的券码不能为空

            if (item.PayNo == "9808" && item.Extend == null) return false; // 优惠代金券 支付 输入的券码不能为空
            if (item.PayNo == "9809" && item.Extend == null) return false; // 满减优惠 支付 输入的券码不能为空
            if (item.PayNo == "9810" && item.Extend == null) return false; // 抵扣代金券 支付 输入的券码不能为空
            if (item.PayNo == "9811" && item.PayInfo.IsNullOrEmpty()) return false; // 会员卡储值 支付 输入的卡号不能为空
            if (item.PayNo == "9815" && item.Extend == null) return false; // 次卡直减 支付 输入的卡号不能为空
            if (item.PayNo == "9805" && item.PayInfo.IsNullOrEmpty()) return false; // 会员卡积分 支付 输入的积分不能为空
            if (item.PayNo == "9816" && item.Extend == null) return false; // 折扣代金券 支付 输入的券码不能为空
            if (item.PayNo == "9818" && item.Extend == null) return false; // 满减折扣优惠 支付 输入的券码不能为空
            if (item.PayNo == "9709" && item.Extend == null) return false; // 饿了么 支付 输入的券码不能为空
            if (item.PayNo == "9819" && item.Extend == null) return false; // 企业企授信 支付 输入的单位编号不能为空

            if (item.PayNo == "9824" && item.Extend == null) return false; // 自助集账 支付 输入的卡号不能为空
            if (item.PayNo == "9820" && item.PayInfo.IsNullOrEmpty()) return false; // 员工授信 支付 输入的卡号不能为空
            if (item.PayNo == "9821" && item.Extend == null) return false; // 押金 支付 输入的卡号不能为空

            if (item.PayNo == "9823" && item.PayInfo.IsNullOrEmpty()) return false; // 服务金支付 输入的卡号不能为空

            return true;
        }

        public void SetLimitCodeDisc() {
            m_LimitCodeDisc = true;
        }

        public void SetCodePayCall(PayList PayList, ProdBuyList ProdList) {
            // 把所有的条形码支付设置为 PayCodeInter
            foreach (var cx in PayList.each()) {
                if (!PayTypeOpera.IsPayCode(cx.PayNo)) continue;
                // Each barcode payment gets a new PayCodeView with the products and the limit
                // flag.
                cx.CodeInter = new PayCodeView(m_PayView, ProdList, m_LimitCodeDisc);
            }
            // 设置其他支付方式的交互接口
            foreach (var cx in PayList.each()) {
                if (!PayTypeOpera.IsPayInter(cx.PayNo)) continue;

                // These two pay numbers keep whatever interaction they already had; other
                // interface payments get a new PayExtendTask.
                if (cx.PayNo == "9811") {
                    continue;
                }
                if (cx.PayNo == "9820") {
                    continue;
                }

                cx.CodeInter = new PayExtendTask(m_PayView, ProdList);
            }
            //------ 清除异常数据 --------------
            // 美团支付需要登录用户  这里处理掉登录信息错误
            foreach (var cx in PayList.each()) {
                if (cx.PayNo != "9708") continue;
                // A missing Extend or an empty UserID clears the interaction assigned above, so
                // this loop must run after the previous one.
                if (cx.Extend == null || cx.Extend["UserID"] == "")
                    cx.CodeInter = null;
            }

            foreach (var cx in PayList.each()) {
                if (cx.PayType != PayModeType.ThirdScan) continue;

                PayTypeMeta info = m_PayTypeOpera.GetPayTypeInfo(cx.PayNo);
                if (info == null) continue;
            }
        }
    }
}
