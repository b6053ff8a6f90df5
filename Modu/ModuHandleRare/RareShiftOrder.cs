/*
 * Runs a shift handover. It checks that the shift is still open and builds a header from the shift
 * log. It then writes the header, the per-payment cash lines and the shift's state change in one
 * SQL batch. Each check reads the shift afresh through ShiftBuyOpera, so it sees the current
 * state. A handover summary can then be printed on the receipt printer.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleCorp;
using ModuHandlePrint;
using ModuPrint;

namespace ModuHandleRare
{
    // 班次交接：交接单 Rare_ShiftMaster、上缴 Rare_ShiftCash，班次置为已交接
    public class RareShiftOrder
    {
        private ConnectManag m_Connect;
        private BaseDB m_DB;

        public RareShiftOrder(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_DB = Connect.GetServerDB();
        }

        public bool VerifOrder(string ShiftSID, out string Err)
        {
            ShiftBuyLogMeta Shift = new ShiftBuyOpera(m_Connect).GetShiftLong(ShiftSID);
            // State 0 means the shift is not yet handed over; any other value blocks a new
            // handover.
            Err = Shift == null ? "当前没有班次！" : Shift.State != 0 ? "当前班次已交接！" : "";
            return Err == "";
        }

        // 保存前再查一次：其它机器可能已交接
        public bool VerifLock(string ShiftSID, out string Err)
        {
            return VerifOrder(ShiftSID, out Err);
        }

        public RareShiftMasterMeta NewShiftMaster(string ShiftSID)
        {
            ShiftBuyLogMeta Shift = new ShiftBuyOpera(m_Connect).GetShiftLong(ShiftSID);
            // Expects an existing shift, so VerifOrder should pass first. The time is local,
            // formatted yyyy-MM-dd HH:mm:ss.
            return new RareShiftMasterMeta() { ShiftSID = ShiftSID, ShopNo = Shift.ShopNo, UserNo = Shift.UserNo, HandTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
        }

        public bool SaveOrder(RareShiftMasterMeta Master, RareShiftCashList CashList)
        {
            DBSql Sql = new DBSql();
            Sql.AddInsert("Rare_ShiftMaster", Master.GetValue());
            foreach (RareShiftCashMeta Item in CashList.each())
            {
                // Amounts are stored as strings via ToStr, and DiffAmt is not written.
                Sql.AddInsert("Rare_ShiftCash", new smap("ShiftSID", Master.ShiftSID, "PayNo", Item.PayNo, "PayName", Item.PayName, "Balance", Item.Balance.ToStr(), "SpareAmt", Item.SpareAmt.ToStr(), "TurnAmt", Item.TurnAmt.ToStr(), "BankNo", Item.BankNo));
            }
            DBWhere Where = new DBWhere("ShiftSID", Master.ShiftSID);
            // The State = 0 condition means the update only touches a shift that is still open.
            Where.Add("State", "0");
            Sql.AddUp("Rare_ShiftLog", new smap("State", "1"), Where);
            return m_DB.ExecyteSQL(Sql, true);
        }

        // 打印班结单到小票打印机
        public void PrintOrder(string ShopNo, string ShiftSID)
        {
            vstring Lines = new vstring("班结单 " + ShopNo);
            // Each print parameter of the BJD source for this shift becomes one "name：value" line
            // under the title line.
            foreach (ParamMeta Item in new PrintOpera(m_Connect).GetPrintSource(PrintOrderType.BJD).GetPrintData(ShiftSID).Param.each()) Lines.Add(Item.Name + "：" + Item.Value);
            // The lines are joined with newlines and sent as one print job.
            ReceiptPrint.ReceiptPrinter.Print(Lines.ToStr("\n"));
        }
    }
}
