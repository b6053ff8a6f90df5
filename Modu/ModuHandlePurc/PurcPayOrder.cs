/*
 * Manages supplier payments that settle confirmed stock documents. Detail lines are proposed from
 * unpaid documents and saved with the header. VerifConfirm checks them against current unpaid
 * amounts, and ConfirmOrder then raises each document's PaySum and updates PayState on the
 * purchase orders involved. ConfirmOrder repeats none of VerifConfirm's checks, so it must follow
 * a passing VerifConfirm.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleOrder;

namespace ModuHandlePurc
{
    // 采购付款单：Purc_PayMaster、Purc_PayDetail，核销确认了的入库单（Purc_StorMaster.PaySum）
    public class PurcPayOrder : IOrderQuery, IOrderEdit<PurcPayMasterMeta, PurcPayDetailMeta>
    {
        private BaseDB m_DB;

        public PurcPayOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 选中的入库单
        public PurcPayDetailList NewDetailList(PurcStorMasterList List)
        {
            // Matches by SID only, so the chosen documents' type and state are not filtered here.
            return NewDetailList(new DBWhere("SID", List.Tovstring(s => s.SID)));
        }

        // 订单确认了的入库单
        public PurcPayDetailList NewDetailList(PurcOrderMasterMeta Order)
        {
            // Limits the lines to confirmed 采购入库 documents of the given order.
            DBWhere Where = new DBWhere("OrderSID", Order.SID);
            Where.Add("InType", PurcStorType.采购入库);
            Where.Add("State", PurcOrderState.Confirm);
            return NewDetailList(Where);
        }

        // 未付清的：本次应付 = 金额 - 已付，本次核销缺省为全额
        private PurcPayDetailList NewDetailList(DBWhere Where)
        {
            PurcPayDetailList List = new PurcPayDetailList();
            foreach (PurcStorMasterMeta Item in new PurcStorMasterList(m_DB.GetSqlTable("Purc_StorMaster", Where, "OptTime")).each())
            {
                // Consume 500 with 200 paid gives 300 due and 300 proposed; fully paid documents
                // yield no line.
                double SurpluAmt = Item.Consume - Item.PaySum;
                if (SurpluAmt > 0) List.Add(new PurcPayDetailMeta() { StorSID = Item.SID, StorExchNo = Item.ExchNo, StorInType = Item.InType, SurpluAmt = SurpluAmt, MoneyAmt = SurpluAmt });
            }
            return List;
        }

        public PurcPayMasterMeta GetOrderInfo(string SID)
        {
            smap Info = m_DB.GetSqlTable("Purc_PayMaster", new DBWhere("SID", SID)).GetTop();
            return Info == null ? null : new PurcPayMasterMeta(Info);
        }

        public BaseMetaList<PurcPayDetailMeta> GetOrderDetail(string SID)
        {
            return new PurcPayDetailList(QueryDetail(SID));
        }

        // 新单给 SID、单号
        public bool SaveOrder(PurcPayMasterMeta Master, PurcPayDetailList Detail)
        {
            // An empty SID means a new document; existing ones keep their SID, number and time.
            if (Master.SID == "")
            {
                Master.SID = sys.GetSID();
                Master.ExchNo = PurcOpera.NewExchNo("FK");
                Master.OptTime = PurcOpera.GetTime();
            }
            DBSql Sql = new DBSql();
            HandleOpera.AddOrderSql(Sql, "Purc_PayMaster", Master.GetValue(), "Purc_PayDetail", Detail.ToVmap());
            return m_DB.ExecyteSQL(Sql, true);
        }

        // 确认前：已保存未确认；各入库单核销不超过其未付金额
        public bool VerifConfirm(string SID, out string Err)
        {
            PurcPayMasterMeta Master = GetOrderInfo(SID);
            Err = Master == null ? "请先保存单据！" : Master.State == PurcOrderState.Confirm ? "该单已确认过！" : "";
            if (Err != "") return false;
            BaseMetaList<PurcPayDetailMeta> Detail = GetOrderDetail(SID);
            // Unpaid amounts are recomputed from the stock documents as they are now, not taken
            // from the SurpluAmt stored on the lines.
            smap SurpluAmt = NewDetailList(new DBWhere("SID", Detail.Tovstring(s => s.StorSID))).Tosmap(s => s.StorSID, s => s.SurpluAmt.ToStr());
            foreach (PurcPayDetailMeta Item in Detail.each())
            {
                // Only the last offending document's message is kept; the small tolerance absorbs
                // rounding.
                if (Item.MoneyAmt > SurpluAmt[Item.StorSID].ToDouble() + 0.000001) Err = "单据 " + Item.StorExchNo + " 核销金额超过未付金额！";
            }
            return Err == "";
        }

        // 确认：入库单已付加上核销金额，相关订单的付款状态随之更新
        public bool ConfirmOrder(string SID)
        {
            DBSql Sql = new DBSql();
            // The state, PaySum and PayState updates all go in one batch.
            Sql.AddUp("Purc_PayMaster", new smap("State", PurcOrderState.Confirm), new DBWhere("SID", SID));
            foreach (PurcPayDetailMeta Item in GetOrderDetail(SID).each())
            {
                Sql.Add("UPDATE Purc_StorMaster SET PaySum = PaySum + @Amt WHERE SID = @SID", new smap("Amt", Item.MoneyAmt, "SID", Item.StorSID));
            }
            // Placed after the PaySum updates so the sum sees them. Each order touched by this
            // payment gets 1 (部分付款) while its confirmed inbound documents still owe more than 0,
            // else 2 (付款完成). Two documents owing 300 and 200 with 300 paid leave 200, so the state
            // is 1.
            Sql.Add("UPDATE Purc_OrderMaster o SET PayState = IF((SELECT SUM(Consume - PaySum) FROM Purc_StorMaster s WHERE s.OrderSID = o.SID AND s.InType = @InType AND s.State = @State) > 0, 1, 2) " +
                    "WHERE o.SID IN (SELECT s.OrderSID FROM Purc_StorMaster s JOIN Purc_PayDetail d ON d.StorSID = s.SID WHERE d.SID = @SID)",
                    new smap("InType", PurcStorType.采购入库, "State", PurcOrderState.Confirm, "SID", SID));
            return m_DB.ExecyteSQL(Sql, true);
        }

        public vmap QueryList(DBWhere Where)
        {
            // Lists newest first.
            return m_DB.GetSqlTable("Purc_PayMaster", Where, "OptTime DESC");
        }

        public vmap QueryDetail(string SID)
        {
            return m_DB.GetSqlTable("Purc_PayDetail", new DBWhere("SID", SID), null);
        }
    }
}
