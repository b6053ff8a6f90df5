/*
 * Handles the refund of a shop sales order, working on one RefundEntityMeta loaded from the order
 * detail when the object is built. The Prod* and SwitchCheckAll methods change each line's
 * RealityCnt, keeping it between 0 and what is still refundable. ShowConfirm loads the payment
 * lines and moves the entity to the Confirm step. VerifRefund and RefundSave choose the
 * whole-order or partial path by comparing every line's RealityCnt with its ItemCnt. RefundSave
 * does not repeat the checks in VerifRefund, and on the partial path it sends the PayList that
 * ShowConfirm set, so callers run ShowConfirm and VerifRefund first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleDevice;
using ModuHandleOrder;
using ModuHandlePay;
using ModuConfig;
using ModuViewBox;
using ModuBase;
using ModuData;
namespace CalreZa.Refund
{
    /// <summary>
    /// 店铺销售单退货处理
    /// </summary>
    class SaleRefundHandle
    {
        private SyemOpera    m_SyemOpera;
        private BuySaleQuery m_SaleQuery;
        private BuySaleRefund m_SaleRefund;

        private RefundEntityMeta m_Entity;
        private String m_SID;

        public SaleRefundHandle(ConnectManag Connect, String SID)
        {
            m_SID = SID;

            m_SyemOpera = new SyemOpera(Connect);
            m_SaleQuery = new BuySaleQuery(Connect);
            m_SaleRefund = new BuySaleRefund(Connect);

            // Every later step changes this one instance, and GetEntity returns the same object
            // for display; Check is called on every line right after loading.
            this.m_Entity = new RefundEntityMeta(this.m_SaleQuery.GetOrderDetail(SID));

            this.m_Entity.ProdList.ForEach(s => s.Check());
        }

        public RefundEntityMeta GetEntity()
        {
            return m_Entity;
        }

        /////////////// 商品处理 /////////////////
        private RefundEntityMeta.ProdMeta FindProd(String PID)
        {
            return m_Entity.ProdList.FindItem(s => s.PID == PID);
        }

        public void SwitchCheckAll()
        {
            // IsCheckAll sets the direction: when it is set every line drops to 0, otherwise Check
            // is called again on each line.
            if (m_Entity.IsCheckAll)
            {
                m_Entity.ProdList.ForEach(s => s.RealityCnt = 0.00);
            }
            else
            {
                m_Entity.ProdList.ForEach(s => s.Check());
            }
        }

        public void ProdSwitch(String PID)
        {
            RefundEntityMeta.ProdMeta Prod = FindProd(PID);
            if (Prod == null) return;
            // Acts as a toggle: a selected line (count above 0) is cleared, an unselected one goes
            // back through Check.
            if (Prod.RealityCnt > 0.00)
            {
                Prod.RealityCnt = 0.00;
            }
            else
            {
                Prod.Check();
            }
        }
        public void ProdAdd(String PID)
        {
            RefundEntityMeta.ProdMeta Prod = FindProd(PID);
            if (Prod == null) return;
            // Refundable stock is the sold count minus what was already refunded, floored at 0;
            // with ItemCnt 3 and RefundCnt 1 it is 2, so a RealityCnt of 1.5 becomes 2 instead of
            // 2.5.
            Double Stock = Prod.ItemCnt - Prod.RefundCnt;
            if (Stock < 0) Stock = 0.00;
            if (Prod.RealityCnt + 1 > Stock)
            {
                Prod.RealityCnt = Stock;
            }
            else
            {
                Prod.RealityCnt += 1.00;
            }
        }

        public void ProdMinus(String PID)
        {
            RefundEntityMeta.ProdMeta Prod = FindProd(PID);
            if (Prod == null) return;
            // Floors at zero instead of going negative: a RealityCnt of 0.5 becomes 0.
            if (Prod.RealityCnt - 1.00 < 0.00)
            {
                Prod.RealityCnt = 0.00;
            }
            else
            {
                Prod.RealityCnt -= 1.00;
            }
        }


        // 显示确认信息
        public void ShowConfirm()
        {
            if (IsPartRefund())
            {
                // Partial refund: the payment lines to return are worked out from the selected
                // lines only; GiveList is refreshed only in the whole-order branch.
                m_Entity.PayList = m_SaleRefund.GetPartPayList(m_SID, GetPartList());
            }
            else
            {
                m_Entity.PayList = m_SaleQuery.GetPayList(m_SID);
                m_Entity.GiveList = m_SaleQuery.GetGiveList(m_SID);
            }

            m_Entity.Step = RefundEntityMeta.StepType.Confirm;
        }

        private Boolean IsPartRefund()
        {
            // Any line whose selected count differs from its sold count makes the refund partial;
            // the comparison is with ItemCnt, not ItemCnt minus RefundCnt, so ItemCnt 3, RefundCnt
            // 1, RealityCnt 2 still counts as partial.
            if (m_Entity.ProdList.Where(s => !sys.IsEqual(s.RealityCnt, s.ItemCnt)).size() > 0)
            {
                return true;
            }
            return false;
        }

        private BuyPartList GetPartList()
        {
            // Only lines with a nonzero count are passed on to verification, pay calculation and
            // saving.
            return new BuyPartList(m_Entity.ProdList.Where(s => s.RealityCnt != 0.00).ToVmap());
        }

        ////////////////////////////// 退货 ///////////////////////////

        public Boolean VerifRefund(out String Err)
        {
            BuyPartList PartList = GetPartList();
            if (PartList.size() == 0)
            {
                Err = "请先选择要退的商品！";
                return false;
            }

            foreach (BuyPartMeta Part in PartList.each())
            {
                if (Part.RealityCnt <= 0.00)
                {
                    Err = "退货数量必须大于0！";
                    return false;
                }
                // Same stock rule as ProdAdd but without the floor, checked again here because
                // RealityCnt may have been set outside the Prod methods.
                Double Stock = Part.ItemCnt - Part.RefundCnt;
                if (Part.RealityCnt > Stock)
                {
                    Err = Part.ProdName + " 退货数不能大于" + Stock.ToStr() + " ！";
                    return false;
                }
            }

            if (IsPartRefund())
            {
                // Partial refunds are refused unless the SalePartRefund setting is on.
                if (!m_SyemOpera.GetConfigBool("SalePartRefund"))
                {
                    Err = "不允许部分退货";
                    return false;
                }
                return m_SaleRefund.VerifPartRefund(m_SID, PartList.ToMetaList<BuyPartList>(), out Err);
            }
            else
            {
                return m_SaleRefund.VerifRefund(m_SID, out Err);
            }
        }

        //以处理完成退货
        public Boolean RefundSave()
        {
            if (IsPartRefund())
            {
                // The partial path sends the selected lines with the PayList put on the entity by
                // ShowConfirm; the whole-order path refunds by SID with an empty second argument.
                return m_SaleRefund.PartRefund(m_SID, GetPartList(), m_Entity.PayList);
            }
            else
            {
                return m_SaleRefund.OrderRefund(m_SID, "");
            }
        }
    }
}
