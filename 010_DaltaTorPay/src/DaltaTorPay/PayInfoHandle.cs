/*
 * Keeps the list of entered payments and the amount still due for the details view. It applies row
 * selection, deletion, float amount and discount to the shared BuyPayMoney. UpData copies the
 * current payment list and order figures into the entity that GetViewData returns. It must run
 * after changes for the view to show them.
 */
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using ModuViewBind;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleGive;
using ModuHandleTicket;
using System.Linq;

namespace DaltaTorPay {
    //////////////////////////////////////////////////////////////////////////////////////

    // 支付详细管理类
    //
    //////////////////////////////////////////////////////////////////////////////////////
    class PayInfoHandle {
        //////////////////////////////////////////////////////////////////////////////////////
        private BuyPayMoney m_PayData;
        private PayInfoEntityMeta m_Entity;
        //////////////////////////////////////////////////////////////////////////////////////
        public PayInfoHandle(BuyPayMoney Money) {
            m_PayData = Money;
            m_Entity = new PayInfoEntityMeta();
        }

        public PayInfoEntityMeta GetViewData() {
            return m_Entity;
        }
        //---------------

        public double GetOrderSum() {
            // Product sum plus the manual float amount, for example 95 + 5 = 100. It is computed
            // here rather than taken from Order.GetOrderSum.
            return m_PayData.Order.GetProdSum() + m_PayData.Order.GetFloatAmt();
        }

        public string GetSelectPayNo() {
            // Returns the pay number of the first selected row, or an empty string when no row is
            // selected.
            PayInfoEntityMeta.PayItemMeta Get = m_Entity.PayList.Where(s => s.IsSelect).GetTop();
            if (Get == null) return "";
            return Get.PayNo;
        }

        public void SetSelect(int Row) {
            PayInfoEntityMeta.PayItemList PayList = m_Entity.PayList;

            // Selection is exclusive: all rows are cleared before one is marked.
            PayList.ForEach(s => s.IsSelect = false);

            PayInfoEntityMeta.PayItemMeta PayData = PayList.FindItem(s => s.Row == Row);

            PayData.IsSelect = true;
        }

        public void SetSelect(PayMeta PayData) {
            PayInfoEntityMeta.PayItemList PayList = m_Entity.PayList;

            PayList.ForEach(s => s.IsSelect = false);

            // A row must match on both pay number and pay info, which tells apart two payments of
            // the same type. If nothing matches, no row stays selected.
            PayInfoEntityMeta.PayItemMeta Item = PayList.FindItem(s => s.PayData.PayNo == PayData.PayNo && s.PayData.PayInfo == PayData.PayInfo);

            if (Item == null) return;

            Item.IsSelect = true;

        }

        public void UpData() {
            m_Entity.SetPayList(m_PayData.GetPayList());

            m_Entity.PayMust = m_PayData.Order.GetOrderSum() - m_PayData.Order.GetPaySum();
            m_Entity.ManualFloat = m_PayData.Order.GetFloatAmt();
            m_Entity.IsManualDisc = m_PayData.Order.IsManualDisc();
        }

        public void Delete(PayMeta PayInfo) {
            string PayNo = PayInfo.PayNo;

            // Cash is zeroed rather than removed, and card payments are removed by card number.
            // Tickets are removed, then any card named by TicketSign is recalculated. Every other
            // type is removed from the other payments.
            if (PayNo == "0") {
                m_PayData.Cash.SetCashMoney(0.0);
            }
            else if (PayNo == "1") {
                m_PayData.Card.DelCard(PayInfo.CardPay.CardNo);
            }
            else if (PayNo == "2") {
                m_PayData.Ticket.DellTicket(PayInfo.TicketPay.GetValue());

                if (!PayInfo.TicketPay.TicketSign.IsNullOrEmpty()) {
                    m_PayData.Card.UpCardPay(PayInfo.TicketPay.TicketSign);
                }
            }
            else {
                m_PayData.Other.DllOther(PayNo);
            }
        }

        public void SetFloatAmt(double Float) {
            m_PayData.Order.SetFloatAmt(Float);
            // UpPayData recalculates the payments after the amount changes; SetDiscount below does
            // the same.
            m_PayData.UpPayData();
        }

        public void SetDiscount(int Discount) {
            m_PayData.Order.SetDiscount(Discount);
            m_PayData.UpPayData();
        }
    }
}
