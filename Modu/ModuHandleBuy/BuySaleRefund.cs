/*
 * Refunds sale orders in part or in full. Callers verify with VerifRefund or VerifPartRefund and
 * work out amounts with GetPartPayList; OrderRefund instead takes the amounts from GetRestPayList.
 * SaveRefund then writes one batch: a linked refund master, negative detail lines, updated
 * RefundCnt on the original lines, negative payment rows and the original's RefundState. Earlier
 * refunds are found through RelateSID, and their payment PIDs follow the original payment order.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleOrder;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 销售退货：按原单付款方式退回（卡付回到卡上），写入退货单（ExchType 1，金额为负），原单记退数与退款状态
    public class BuySaleRefund : BaseShopRefundInter
    {
        private BaseDB m_DB;
        private BuySaleQuery m_Query;

        public BuySaleRefund(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_Query = new BuySaleQuery(Connect);
        }

        // 原单用到的会员卡号
        public vstring GetCardPayList(string SID)
        {
            return m_DB.GetSqlTable("Buy_SaleMaster", "CardNo", new DBWhere("SID", SID), null).Tovstring("CardNo").Where(s => s != "");
        }

        public bool VerifRefund(string SID, out string Err)
        {
            SaleMasterMeta Master = m_Query.GetOrderInfo(SID);
            Err = Master == null ? "没有此单据！" : Master.RefundState == RefundState.All ? "单据已退过货！" : "";   //部分退过的还可退余下的
            return Err == "";
        }

        public bool VerifPartRefund(string SID, BuyPartList PartList, out string Err)
        {
            if (!VerifRefund(SID, out Err)) return false;
            // Each line must refund more than zero and no more than what is left: ItemCnt 3 with
            // RefundCnt 1 allows 1 or 2.
            BuyPartMeta Over = PartList.FindItem(s => s.RealityCnt <= 0 || sys.IsGreaterThan(s.RealityCnt, s.ItemCnt - s.RefundCnt));
            if (Over != null) Err = "商品 " + Over.ProdName + " 退货数量不对！";
            return Err == "";
        }

        // 部分退货：按退货行金额占原单商品金额的比例退回各付款（即优惠后的金额），至多为各付款未退的；退完末行时退回各付款未退的
        public PayList GetPartPayList(string SID, BuyPartList PartList)
        {
            BaseMetaList<BuyDetailMeta> Detail = m_Query.GetOrderDetail(SID);
            double Sum = Detail.GetSum(s => s.ItemSum);
            // Rate is the refunded share of the discounted goods value: with lines worth 60 and
            // 40, refunding 1 of 2 from the first gives 30 / 100 = 0.3.
            double Rate = Sum == 0 ? 0 : Detail.GetSum(s => (PartList.FindItem(p => p.PID == s.PID)?.RealityCnt ?? 0) / s.ItemCnt * s.ItemSum) / Sum;
            PayList Sale = m_Query.GetPayList(SID), List = GetRestPayList(SID);
            // On the last refund the whole remainder is returned, so earlier rounding leaves
            // nothing behind.
            if (IsAllRefund(Detail, PartList)) return List;
            // The sale and rest lists are indexed together: a 90 payment at rate 0.3 gives 27.00,
            // capped by what is still unrefunded.
            for (int i = 0; i < List.Count; i++) List[i].PayAmt = Math.Min(List[i].PayAmt, Math.Round(Sale[i].PayAmt * Rate, 2));
            return List;
        }

        // 原单各付款减去此前各次退货已退的（退货单的付款行与原单同序）
        private PayList GetRestPayList(string SID)
        {
            PayList List = m_Query.GetPayList(SID);
            foreach (smap Row in m_DB.GetSqlQuery("SELECT p.PID, SUM(p.PayAmt) AS PayAmt FROM Buy_SalePay p JOIN Buy_SaleMaster m ON m.SID = p.SID WHERE m.RelateSID = @SID GROUP BY p.PID", new smap("SID", SID)).each())
            {
                // GetRefundPaySql numbers refund rows from 1, so PID - 1 indexes the matching
                // original payment.
                PayMeta Item = List[Row["PID"].ToInt() - 1];
                // Refund amounts are stored as negatives, so adding them reduces the total: 90
                // with an earlier refund of -27 leaves 63.
                Item.PayAmt = Math.Round(Item.PayAmt + Row["PayAmt"].ToDouble(), 2);
            }
            return List;
        }

        // 本次退后各行都退完
        private static bool IsAllRefund(BaseMetaList<BuyDetailMeta> Detail, BuyPartList PartList)
        {
            // A line counts as open while more than 0.0001 remains, which absorbs floating-point
            // error in the counts.
            return Detail.FindItem(s => s.ItemCnt - s.RefundCnt - (PartList.FindItem(p => p.PID == s.PID)?.RealityCnt ?? 0) > 0.0001) == null;
        }

        public bool PartRefund(string SID, BuyPartList PartList, PayList PayList)
        {
            return SaveRefund(SID, PartList, PayList, RefundState.Part);
        }

        public bool OrderRefund(string SID, string Remark)
        {
            BuyPartList PartList = new BuyPartList(m_Query.GetOrderDetail(SID).ToVmap());
            // Each line refunds whatever is still left on it.
            foreach (BuyPartMeta Item in PartList.each()) Item.RealityCnt = Item.ItemCnt - Item.RefundCnt;
            return SaveRefund(SID, PartList, GetRestPayList(SID), RefundState.All);
        }

        private bool SaveRefund(string SID, BuyPartList PartList, PayList PayList, RefundState State)
        {
            smap Master = m_DB.GetSqlTable("Buy_SaleMaster", new DBWhere("SID", SID)).GetTop();
            string RefundSID = sys.GetSID();
            DBSql Sql = new DBSql();
            // Consume is the negative sum refunded, and RelateSID links the refund back to the
            // original order.
            Sql.AddInsert("Buy_SaleMaster", new smap("SID", RefundSID, "ShopNo", Master["ShopNo"], "ExchType", "1", "Consume", (-PayList.GetSum(s => s.PayAmt)).ToStr(), "OptTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "ShiftSID", ModuConfig.Config.ShiftSID, "RelateSID", SID));
            foreach (BuyPartMeta Item in PartList.each())
            {
                Sql.AddInsert("Buy_SaleDetail", new smap("SID", RefundSID, "PID", Item.PID, "ProdNo", Item.ProdNo, "ProdName", Item.ProdName, "ItemCnt", (-Item.RealityCnt).ToStr(), "Price", Item.Price.ToStr(), "ItemSum", (-Item.RealityCnt * Item.Price).ToStr()));
                DBWhere Line = new DBWhere("SID", SID);
                Line.Add("PID", Item.PID);
                // The new RefundCnt is the RefundCnt on the line as passed in plus this refund's
                // count.
                Sql.AddUp("Buy_SaleDetail", new smap("RefundCnt", (Item.RefundCnt + Item.RealityCnt).ToStr()), Line);
            }
            // The detail is reread before this batch runs, so a partial refund that happens to
            // clear every line is stored as All.
            if (IsAllRefund(m_Query.GetOrderDetail(SID), PartList)) State = RefundState.All;
            // Start 0 numbers the refund payment rows from 1, in the original order.
            Sql.Add(GetRefundPaySql("Buy_SalePay", new smap("SID", RefundSID), 0, PayList, State == RefundState.All));
            Sql.AddUp("Buy_SaleMaster", new smap("RefundState", sys._i(State)), new DBWhere("SID", SID));
            return m_DB.ExecyteSQL(Sql, true);
        }

        // 退回各付款（销售退货、预订作废与退货）：付款行记负数（Head 为单号等列，PID 接着 Start 编），卡付回到卡上，整单退完时用过的券可再用
        public static DBSql GetRefundPaySql(string Table, smap Head, int Start, PayList PayList, bool All)
        {
            DBSql Sql = new DBSql();
            foreach (PayMeta Item in PayList.each())
            {
                smap Row = Head.Copy();
                Row.Add(new smap("PID", (++Start).ToStr(), "PayNo", Item.PayNo, "PayAmt", (-Item.PayAmt).ToStr(), "PayInfo", Item.PayInfo));
                Sql.AddInsert(Table, Row);
                // Card refunds add back to the card named in PayInfo; the score is not reversed.
                if (Item.PayType == PayModeType.Card) Sql.Add("UPDATE Card_Info SET Balance = Balance + @PayAmt WHERE CardNo = @CardNo", new smap("PayAmt", Item.PayAmt.ToStr(), "CardNo", Item.PayInfo));
                if (Item.PayType == PayModeType.Ticket && All) Sql.AddUp("Ticket_Info", new smap("State", "1"), new DBWhere("TicketNo", Item.PayInfo));
            }
            return Sql;
        }
    }
}
