/*
 * Validates and saves sales orders. VerifOrder fills missing warehouse numbers and checks the
 * products and payment. GetSaveSql then runs any code payment and, only if it succeeds, builds one
 * SQL batch of master, detail, payment and gift inserts plus card and ticket updates, which
 * ExecyteSQL runs. BuyPreOrder also uses the static GetCardSql and GetGiveData, and PrintInvoice
 * reads a saved order back to print it.
 */
using System;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleGive;
using ModuHandlePay;
using ReceiptPrint;

namespace ModuHandleBuy
{
    // 销售单保存：Buy_SaleMaster（ShiftSID 当班班次）、Buy_SaleDetail、Buy_SalePay
    public class BuySaleOrder
    {
        private BaseDB m_DB;
        private BuyOpera m_BuyOpera;

        public BuySaleOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_BuyOpera = new BuyOpera(Connect);
        }

        public bool VerifOrder(string ShopNo, SaleInfoMeta SaleInfo, out string Err)
        {
            Err = "";
            // This runs before the empty check and changes the caller's lines in place, so the
            // saved rows carry the filled DepNo.
            SaleInfo.ProdList?.ForEach(s => s.DepNo = s.DepNo == "" ? m_BuyOpera.GetSaleDepNo(ShopNo) : s.DepNo);   //未指定仓库的行（券码提货）出本店销售仓
            if (SaleInfo.ProdList == null || SaleInfo.ProdList.size() == 0) Err = "没有销售商品！";
            else if (SaleInfo.ProdList.FindItem(s => s.DepNo == "") != null) Err = "未设置默认仓库！";
            else if (SaleInfo.PayList == null || sys.IsGreaterThan(SaleInfo.GetOrderSum(), SaleInfo.PayList.GetSum(s => s.PayAmt))) Err = "付款金额不足！";
            return Err == "";
        }

        public bool SaveOrderSynch(string ShopNo, SaleInfoMeta SaleInfo)
        {
            return ExecyteSQL(GetSaveSql(ShopNo, SaleInfo));
        }

        // 扫码、第三方支付没付成时为 null（不存单）
        public DBSql GetSaveSql(string ShopNo, SaleInfoMeta SaleInfo)
        {
            string SID = sys.GetSID();
            if (!SaleInfo.PayList.RunCodePay(SID)) return null;
            // ExchType 0 marks a sale; BuySaleRefund writes refunds with 1 and a RelateSID.
            smap Master = new smap("SID", SID, "ShopNo", ShopNo, "ExchType", "0", "Consume", SaleInfo.GetOrderSum().ToStr(), "OptTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "ShiftSID", Config.ShiftSID, "UserNo", Config.UserNo);
            Master.Add("SourceType", sys._i(SaleInfo.SourceType));
            Master.Add("SeatNo", SaleInfo.SeatNo);
            Master.Add("MealNum", SaleInfo.MealNum.ToStr());
            Master.Add("MealType", sys._i(SaleInfo.MealType));
            // CardNo is empty for guests; BuySaleRefund.GetCardPayList reads it back.
            Master.Add("CardNo", SaleInfo.PayUser == null ? "" : SaleInfo.PayUser.CardNo);
            vmap Detail = new vmap();
            foreach (ProdBuyMeta Item in SaleInfo.ProdList.each())
            {
                // PIDs are 1-based, in insert order.
                Detail.Add(new smap("SID", SID, "PID", (Detail.size() + 1).ToStr(), "ProdNo", Item.ProdNo, "ProdName", Item.ProdName, "BuyType", sys._i(Item.BuyType), "ItemCnt", Item.ItemCnt.ToStr(), "Price", Item.Price.ToStr(),
                    "ItemPrice", Item.ItemPrice.ToStr(), "Discount", Item.Discount.ToStr(), "ItemSum", Item.ItemSum.ToStr(), "DepNo", Item.DepNo, "Tast", Item.Tast));
            }
            vmap Pay = new vmap();
            foreach (PayMeta Item in SaleInfo.PayList.each())
            {
                Pay.Add(new smap("SID", SID, "PID", (Pay.size() + 1).ToStr(), "PayNo", Item.PayNo, "PayAmt", Item.PayAmt.ToStr(), "PayInfo", Item.PayInfo));
            }
            DBSql Sql = new DBSql();
            Sql.AddInsert("Buy_SaleMaster", Master);
            Sql.AddInsert("Buy_SaleDetail", Detail);
            Sql.AddInsert("Buy_SalePay", Pay);
            Sql.AddInsert("Buy_SaleGive", GetGiveData(SID, SaleInfo.GiveList));
            // Card and ticket updates are added last, in the same batch as the inserts.
            Sql.Add(GetCardSql(SaleInfo.PayList));
            return Sql;
        }

        // 卡付扣余额（不够时库的约束 Balance >= 0 使整单不存）、加本次积分，用掉的券记为已使用
        public static DBSql GetCardSql(PayList PayList)
        {
            DBSql Sql = new DBSql();
            foreach (PayMeta Item in PayList.each())
            {
                // PayAmt is subtracted in full for each card payment line, so two lines on one
                // card subtract twice.
                if (Item.CardPay != null) Sql.Add("UPDATE Card_Info SET Balance = Balance - @PayAmt, Score = Score + @Score WHERE CardNo = @CardNo", new smap("PayAmt", Item.PayAmt.ToStr(), "Score", Item.CardPay.BuyScore.ToStr(), "CardNo", Item.CardPay.CardNo));
                // The ticket number comes from PayInfo, and state 2 is the value that
                // GetRefundPaySql resets to 1.
                if (Item.TicketPay != null) Sql.AddUp("Ticket_Info", new smap("State", "2"), new DBWhere("TicketNo", Item.PayInfo));
            }
            return Sql;
        }

        // 赠品行（各赠送方案的商品）
        public static vmap GetGiveData(string SID, GiveInfoList GiveList)
        {
            vmap Data = new vmap();
            // A null gift list gives an empty vmap, which is still passed to AddInsert.
            if (GiveList == null) return Data;
            foreach (GiveInfoMeta Give in GiveList.each())
            {
                // PIDs run on across all give schemes: two schemes of 2 and 1 items give PIDs 1, 2
                // and 3.
                foreach (GoodsMeta Item in Give.GiveList.each()) Data.Add(new smap("SID", SID, "PID", (Data.size() + 1).ToStr(), "ProdNo", Item.ItemNo, "ProdName", Item.ItemName, "ItemCnt", Item.ItemCnt.ToStr()));
            }
            return Data;
        }

        public bool ExecyteSQL(DBSql Sql)
        {
            return Sql != null && m_DB.ExecyteSQL(Sql, true);
        }

        // 发票：单据的金额与商品打到小票机
        public bool PrintInvoice(string SID, out string Err)
        {
            smap Master = m_DB.GetSqlTable("Buy_SaleMaster", new DBWhere("SID", SID)).GetTop();
            Err = Master == null ? "没有此单据！" : "";
            if (Master == null) return false;
            string Text = "发票  单号 " + SID + "\n";
            // Lines follow PID order, each printed as name, "×" count and line sum.
            foreach (smap Row in m_DB.GetSqlTable("Buy_SaleDetail", new DBWhere("SID", SID), "PID").each()) Text += Row["ProdName"] + " ×" + Row["ItemCnt"] + "  " + Row["ItemSum"] + "\n";
            ReceiptPrinter.Print(Text + "合计 " + Master["Consume"]);
            return true;
        }
    }
}
