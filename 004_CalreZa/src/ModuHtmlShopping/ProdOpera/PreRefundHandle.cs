/*
 * Handles the refund and the cancellation of a shop booking order. The constructor loads the order
 * detail into a RefundEntityMeta and calls Check on each line. Both the refund and cancel paths
 * read the order master from the database again in every call instead of using the entity. They
 * then run the external refund through BuyExtendOrder before changing the local order. The
 * PayRefundIgnoreErr shop setting lets the local refund or cancel go ahead when the external
 * refund fails, except in VerifRefund, where such a failure always stops the refund.
 */
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleDelivery;
using ModuHandleOrder;
using ModuHandlePay;
using ModuInterBuy;
using ModuInterDelivery;
using ModuClientView;
using ModuClientControl;
using System;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuViewBox;

namespace CalreZa.Refund
{
    /// <summary>
    /// 店铺预约单退货处理
    /// </summary>
    class PreRefundHandle
    {
        private ConnectManag m_Connect;
        private SyemOpera   m_SyemOpera;
        private BuyPreQuery m_PreQuery;
        private BuyPreRefund m_PreRefund;
        private BuyPreCancel m_PreCancel;
        private BuyExtendOrder m_ExtendOrder;

        private RefundEntityMeta m_Entity;
        private String m_SID;

        public PreRefundHandle(ConnectManag Connect, String SID)
        {
            m_Connect = Connect;
            m_SID = SID;

            m_SyemOpera = new SyemOpera(Connect);
            m_PreQuery = new BuyPreQuery(Connect);
            m_PreRefund = new BuyPreRefund(Connect);
            m_PreCancel = new BuyPreCancel(Connect);
            m_ExtendOrder = new BuyExtendOrder(Config.ShopNo, Connect);

            this.m_Entity = new RefundEntityMeta(this.m_PreQuery.GetOrderDetail(SID));
            this.m_Entity.ProdList.ForEach(s => s.Check());
        }

        public RefundEntityMeta GetEntity()
        {
            return m_Entity;
        }

        // 显示确认信息
        public void ShowConfirm()
        {
            // Booking refunds always use the whole order's payment and gift lines; nothing here
            // looks at the per-line counts.
            m_Entity.PayList  = m_PreQuery.GetPayList(m_SID);
            m_Entity.GiveList = m_PreQuery.GetGiveList(m_SID);
            m_Entity.Step = RefundEntityMeta.StepType.Confirm;
        }

        ////////////////////////////// 退货 ///////////////////////////

        public Boolean VerifRefund(out String Err)
        {
            // Checks run in order: already fully refunded, cancelled, not yet picked up, then any
            // other state that is not OK, each with its own message.
            PreMasterMeta Master = m_PreQuery.GetOrderInfo(m_SID);
            if (Master.RefundState == RefundState.All)
            {
                Err = "该单已经退货过！";
                return false;
            }
            else if(Master.State == PreStateType.Cancel)
            {
                Err = "该单已作废！";
                return false;
            }
            else if (Master.State == PreStateType.Prepare)
            {
                Err = "该单未提货！";
                return false;
            }
            else if (Master.State != PreStateType.OK)
            {
                Err = "该单不能退货！";
                return false;
            }

            // 退款接口处理
            if (!m_ExtendOrder.VerifRefund(Master, out Err))
            {
                return false;
            }

            if (!m_PreRefund.VerifOrder(Config.ShopNo, m_SID, out Err))
            {
                return false;
            }

            return true;
        }

        public Boolean RefundSave(out String Err)
        {
            PreMasterMeta Master = m_PreQuery.GetOrderInfo(m_SID);
            // Only the OK state is checked again before saving; the other conditions are left to
            // an earlier VerifRefund.
            if (Master.State != PreStateType.OK)
            {
                Err = "该单不能退货！";
                return false;
            }

            // 退款接口处理
            if (!m_ExtendOrder.Refund(Master, out Err))
            {
                if (!m_SyemOpera.GetShopConfigBool(Config.ShopNo, "PayRefundIgnoreErr"))
                {
                    return false;
                }
            }

            // The local refund runs only after the external step has succeeded or its failure was
            // allowed.
            if (!m_PreRefund.RefundOrder(m_SID))
            {
                Err = "退货失败！";
                return false;
            }

            return true;
        }

        ////////////////////////////// 作废 ///////////////////////////

        private Boolean VerifDeliver(PreMasterMeta Master)
        {
            // An order with no delivery attached does not block cancelling.
            if (sys.IsNullOrEmpty(Master.DeliverSID))
            {
                // 没有指定 配送方式
                return true;
            }
            // Delivery state is checked only when the DeliveryStateVerif setting includes
            // PreCancel.
            if (!m_SyemOpera.GetConfigCheck("DeliveryStateVerif", "PreCancel")) return true;
            DeliveryOrder DeliverOrder = new DeliveryOrder(m_Connect);
            DeliveryMeta DeliverInfo = DeliverOrder.GetOrderInfo(Master.DeliverSID);
            if (DeliverInfo == null)
            {
                // 没有配送单
                return true;
            }
            // 校验配送接口
            DeliveryBase Plan = new DeliveryHandle(m_Connect).GetHandle(DeliverInfo.PlanNo);
            // The delivery plan decides from its trade number whether the delivery can still be
            // cancelled; if not, the booking cannot be cancelled either.
            if (Plan.IsCancel(DeliverInfo.TradeNo))
            {
                // 配送可以作废
                return true;
            }
            return false;
        }

        public Boolean VerifCancel(out String Err)
        {
            PreMasterMeta Master = m_PreQuery.GetOrderInfo(m_SID);
            if (Master == null)
            {
                Err = "读取订单信息失败！";
                return false;
            }

            // The cancel handler's own checks come before the delivery check, and a failure
            // returns its Err as it stands.
            if (!m_PreCancel.VerifOrder(m_SID, out Err)) return false;

            if (!VerifDeliver(Master))
            {
                Err = "请先作废 同城配送！";
                return false;
            }

            // 退款接口处理
            if (!m_ExtendOrder.VerifRefund(Master, out Err))
            {
                // A failed external refund check blocks cancelling unless PayRefundIgnoreErr is on
                // for the shop.
                if (!m_SyemOpera.GetShopConfigBool(Config.ShopNo, "PayRefundIgnoreErr"))
                {
                    return false;
                }
            }
            return true;
        }

        public Boolean CancelSave(out String Err)
        {
            PreMasterMeta Master = m_PreQuery.GetOrderInfo(m_SID);
            // Cancel rules are checked again at save time, since the order may have changed since
            // VerifCancel.
            if (!m_PreCancel.VerifOrder(m_SID, out Err)) return false;

            // 退款接口处理
            if (!m_ExtendOrder.Refund(Master, out Err))
            {
                if (!m_SyemOpera.GetShopConfigBool(Config.ShopNo, "PayRefundIgnoreErr"))
                {
                    return false;
                }
            }

            // The order is cancelled only after the external refund step, so a failed local cancel
            // can follow a refund that already went through.
            if (!m_PreCancel.CancelOrder(m_SID))
            {
                Err = "作废失败！";
                return false;
            }

            return true;
        }
    }
}
