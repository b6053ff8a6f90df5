/*
 * Completes pre-orders and edits their customer fields. Order lookups go through BuyPreQuery, and
 * each change is collected in one DBSql and sent in a single ExecyteSQL call. VerifEditUser and
 * VerifOrder hold the state rules; the Save methods do not check them again, so callers run the
 * Verif method first.
 */
using System;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 预订提货与顾客信息修改：Buy_PreMaster（State、FinTime、FinPayAmt）、Buy_PrePay、修改记录 Buy_PreUserLog
    public class BuyFinOrder
    {
        private BaseDB m_DB;
        private BuyPreQuery m_Query;

        public BuyFinOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_Query = new BuyPreQuery(Connect);
        }

        public PreMasterMeta GetOrderInfo(string SID)
        {
            return m_Query.GetOrderInfo(SID);
        }

        public bool VerifEditUser(PreMasterMeta Master, PreUserMeta UserInfo, out string Err)
        {
            // Orders already fetched, cancelled or refunded are locked; a null Master is caught
            // first.
            Err = Master == null ? "没有此单据！" : sys.IsIn(Master.State, PreStateType.Fin, PreStateType.Cancel, PreStateType.Refund) ? "单据已提货或作废，不能修改！" : "";
            return Err == "";
        }

        // 改动的列记入修改记录
        public bool SaveUserInfo(PreMasterMeta Master, PreUserMeta UserInfo)
        {
            smap Old = Master.GetValue();
            // Only these twelve customer columns are written, so other fields on UserInfo cannot
            // change the order.
            smap New = UserInfo.GetValue().CutKay("UserName,UserMobile,UserFetchName,UserFetchMobile,UserMemoStr,UserDeliver,UserAddress,UserLocation,UserFinTime,FinShopNo,MakeType,MakeShopNo");
            DBSql Sql = new DBSql();
            Sql.AddUp("Buy_PreMaster", New, new DBWhere("SID", Master.SID));
            foreach (var Item in New.each())
            {
                // One log row is added per changed column, compared as text; e.g. editing only the
                // mobile adds a single row holding the old and new number.
                if (Old[Item.Key] != Item.Value) Sql.AddInsert("Buy_PreUserLog", new smap("SID", Master.SID, "FieldKay", Item.Key, "OldValue", Old[Item.Key], "NewValue", Item.Value, "OptTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            }
            return m_DB.ExecyteSQL(Sql, true);
        }

        public ProdBuyList GetProdBuyList(PreMasterMeta Master, BuyDetailList Detail)
        {
            ProdBuyList List = new ProdBuyList();
            foreach (BuyDetailMeta Item in Detail.each())
            {
                ProdBuyMeta Line = new ProdBuyMeta();
                // Values are copied by field name from the detail line into a new ProdBuyMeta.
                Line.SetValue(Item.GetValue());
                List.Add(Line);
            }
            return List;
        }

        public bool VerifOrder(string ShopNo, string SID, BuyDetailList Detail, out string Err)
        {
            PreMasterMeta Master = m_Query.GetOrderInfo(SID);
            // Beyond the state rule, a single line with an empty DepNo fails the whole order.
            Err = Master == null ? "没有此单据！" : sys.IsIn(Master.State, PreStateType.Fin, PreStateType.Cancel, PreStateType.Refund) ? "单据已提货或作废！" : Detail.FindItem(s => s.DepNo == "") != null ? "未设置默认仓库！" : "";
            return Err == "";
        }

        public bool SaveOrder(PreFinInfoMeta FinInfo)
        {
            string SID = FinInfo.OrderInfo.SID;
            // Code payments run first; if they fail, nothing is written.
            if (!FinInfo.PayList.RunCodePay(FinInfo.OrderInfo.ExchNo)) return false;
            DBSql Sql = new DBSql();
            Sql.AddUp("Buy_PreMaster", new smap("State", sys._i(PreStateType.Fin), "FinTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "FinPayAmt", FinInfo.PayList.GetSum(s => s.PayAmt).ToStr(), "DeliverUserNo", FinInfo.DeliverUserNo), new DBWhere("SID", SID));
            // New pay rows continue the numbering after the existing ones; e.g. with 2 rows
            // already, the new ones get PID 3 and 4.
            int PID = m_Query.GetPayList(SID).size();
            foreach (PayMeta Item in FinInfo.PayList.each()) Sql.AddInsert("Buy_PrePay", new smap("SID", SID, "PID", (++PID).ToStr(), "PayNo", Item.PayNo, "PayAmt", Item.PayAmt.ToStr(), "PayInfo", Item.PayInfo, "ShiftSID", Config.ShiftSID));
            Sql.Add(BuySaleOrder.GetCardSql(FinInfo.PayList));
            return m_DB.ExecyteSQL(Sql, true);
        }

        public bool PrintInvoice(string SID, out string Err)
        {
            // OrderPrint is given an empty shop number; it fails only when the order is missing.
            Err = m_Query.OrderPrint("", SID) ? "" : "没有此单据！";
            return Err == "";
        }
    }
}
