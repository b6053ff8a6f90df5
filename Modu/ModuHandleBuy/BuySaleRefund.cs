using System;
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleOrder;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 销售退货：按原单付款方式退回，写入退货单（ExchType 1，金额为负），原单记退数与退款状态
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
            BuyPartMeta Over = PartList.FindItem(s => s.RealityCnt <= 0 || sys.IsGreaterThan(s.RealityCnt, s.ItemCnt - s.RefundCnt));
            if (Over != null) Err = "商品 " + Over.ProdName + " 退货数量不对！";
            return Err == "";
        }

        // 部分退货：按退货金额占原单的比例退回各付款
        public PayList GetPartPayList(string SID, BuyPartList PartList)
        {
            SaleMasterMeta Master = m_Query.GetOrderInfo(SID);
            double Rate = Master.Consume == 0 ? 0 : PartList.GetSum(s => s.RealityCnt * s.Price) / Master.Consume;
            PayList List = m_Query.GetPayList(SID);
            foreach (PayMeta Item in List.each()) Item.PayAmt = Math.Round(Item.PayAmt * Rate, 2);
            return List;
        }

        public bool PartRefund(string SID, BuyPartList PartList, PayList PayList)
        {
            return SaveRefund(SID, PartList, PayList, RefundState.Part);
        }

        public bool OrderRefund(string SID, string Remark)
        {
            BuyPartList PartList = new BuyPartList(m_Query.GetOrderDetail(SID).ToVmap());
            foreach (BuyPartMeta Item in PartList.each()) Item.RealityCnt = Item.ItemCnt - Item.RefundCnt;
            return SaveRefund(SID, PartList, m_Query.GetPayList(SID), RefundState.All);
        }

        private bool SaveRefund(string SID, BuyPartList PartList, PayList PayList, RefundState State)
        {
            smap Master = m_DB.GetSqlTable("Buy_SaleMaster", new DBWhere("SID", SID)).GetTop();
            string RefundSID = sys.GetSID();
            DBSql Sql = new DBSql();
            Sql.AddInsert("Buy_SaleMaster", new smap("SID", RefundSID, "ShopNo", Master["ShopNo"], "ExchType", "1", "Consume", (-PayList.GetSum(s => s.PayAmt)).ToStr(), "OptTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "ShiftSID", ModuConfig.Config.ShiftSID, "RelateSID", SID));
            foreach (BuyPartMeta Item in PartList.each())
            {
                Sql.AddInsert("Buy_SaleDetail", new smap("SID", RefundSID, "PID", Item.PID, "ProdNo", Item.ProdNo, "ProdName", Item.ProdName, "ItemCnt", (-Item.RealityCnt).ToStr(), "Price", Item.Price.ToStr(), "ItemSum", (-Item.RealityCnt * Item.Price).ToStr()));
                DBWhere Line = new DBWhere("SID", SID);
                Line.Add("PID", Item.PID);
                Sql.AddUp("Buy_SaleDetail", new smap("RefundCnt", (Item.RefundCnt + Item.RealityCnt).ToStr()), Line);
            }
            foreach (PayMeta Item in PayList.each()) Sql.AddInsert("Buy_SalePay", new smap("SID", RefundSID, "PID", (PayList.IndexOf(Item) + 1).ToStr(), "PayNo", Item.PayNo, "PayAmt", (-Item.PayAmt).ToStr()));
            if (m_Query.GetOrderDetail(SID).FindItem(s => s.ItemCnt - s.RefundCnt - (PartList.FindItem(p => p.PID == s.PID)?.RealityCnt ?? 0) > 0.0001) == null) State = RefundState.All;   //各行都退完
            Sql.AddUp("Buy_SaleMaster", new smap("RefundState", sys._i(State)), new DBWhere("SID", SID));
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
