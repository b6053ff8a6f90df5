/*
 * Validates and saves a pre-order: customer and pickup fields first, then the making shop's
 * capacity for the chosen slot, then the order itself. GetSaveSql runs any code payment first and
 * builds inserts for master, detail, gift and payment rows plus card updates. ExecyteSQL runs that
 * batch, and SaveOrderSynch chains the two. A null batch from a failed code payment makes the save
 * return false.
 */
using System;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleCake;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 预订单保存：Buy_PreMaster（顾客与取货信息）、Buy_PreDetail、Buy_PrePay
    public class BuyPreOrder
    {
        private BaseDB m_DB;
        private CakeCapaOpera m_CapaOpera;

        public BuyPreOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_CapaOpera = new CakeCapaOpera(Connect);
        }

        public bool VerifUserInfo(PreUserMeta UserInfo, out string Err)
        {
            Err = "";
            // Either name or mobile is enough; a pickup time is always required, and an address
            // only for delivery types other than ShopFin.
            if (UserInfo.UserName == "" && UserInfo.UserMobile == "") Err = "请填写顾客姓名或电话！";
            else if (UserInfo.UserFinTime == "") Err = "请选择提货时间！";
            else if (UserInfo.UserDeliver != BuyDeliverType.ShopFin && UserInfo.UserAddress == "") Err = "请填写配送地址！";
            return Err == "";
        }

        // 制作门店在提货时段还有产能
        public bool VerifSurpMake(CakePreInfoMeta PreInfo, PreUserMeta UserInfo, ProdBuyList ProdList, out string Err)
        {
            Err = "";
            // With no capacity plan for that shop and time, the check passes.
            if (m_CapaOpera.GetPlanInfo(UserInfo.MakeShopNo, UserInfo.UserFinTime) == null) return true;
            DateTime Time = sys._DateTime(UserInfo.UserFinTime);
            // Capacity is keyed by minutes since midnight, rounded down to a half hour: 14:47
            // gives 840 + 30, so the key is "870"; a missing slot counts as 0.
            string Surp = m_CapaOpera.GetSurpMake(UserInfo.MakeShopNo, UserInfo.UserFinTime).Get((Time.Hour * 60 + Time.Minute / 30 * 30).ToStr(), "0");
            if (m_CapaOpera.GetMakeNum(PreInfo, ProdList.GroupBy(s => s.ProdNo, s => s.ItemCnt)) > Surp.ToDouble()) Err = "该时段制作已满，请另选提货时间！";
            return Err == "";
        }

        public bool VerifOrder(string ShopNo, PreInfoMeta PreInfo, out string Err)
        {
            Err = PreInfo.ProdList == null || PreInfo.ProdList.size() == 0 ? "没有预订商品！" : "";
            // Customer fields are only checked once the product list is non-empty.
            return Err == "" && VerifUserInfo(PreInfo.UserInfo, out Err);
        }

        public bool SaveOrderSynch(string ShopNo, PreInfoMeta PreInfo)
        {
            return ExecyteSQL(GetSaveSql(ShopNo, PreInfo));
        }

        // 扫码、第三方支付没付成时为 null（不存单）
        public DBSql GetSaveSql(string ShopNo, PreInfoMeta PreInfo)
        {
            string SID = sys.GetSID();
            // The code payment is tagged with "YD" + SID, the same value that is saved as ExchNo.
            if (!PreInfo.PayList.RunCodePay("YD" + SID)) return null;
            smap Master = PreInfo.UserInfo.GetValue().CutKay("UserName,UserMobile,UserFetchName,UserFetchMobile,UserMemoStr,UserDeliver,UserAddress,UserLocation,UserFinTime,FinShopNo,MakeType,MakeShopNo,DeliverFee");
            // The plan row is read even for shop pickup, but it only replaces DeliverFee for
            // delivery orders that have a matching plan.
            smap Plan = m_DB.GetSqlTable("Delivery_PlanInfo", new DBWhere("PlanNo", PreInfo.UserInfo.DeliverPlanNo)).GetTop();
            if (PreInfo.UserInfo.UserDeliver != BuyDeliverType.ShopFin && Plan != null) Master["DeliverFee"] = Plan["DeliverFee"];   //配送费按所选配送方案
            Master.Add(new smap("SID", SID, "ExchNo", "YD" + SID, "ShopNo", ShopNo, "State", sys._i(PreStateType.Normal), "SourceType", sys._i(PreInfo.SourceType), "SeatNo", PreInfo.SeatNo, "MealNum", PreInfo.MealNum.ToStr(), "MealType", sys._i(PreInfo.MealType)));
            // PrePayAmt is the sum of all payment lines, which can differ from Consume.
            Master.Add(new smap("Consume", PreInfo.GetOrderSum().ToStr(), "PrePayAmt", PreInfo.PayList.GetSum(s => s.PayAmt).ToStr(), "OptTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "ShiftSID", Config.ShiftSID));
            DBSql Sql = new DBSql();
            Sql.AddInsert("Buy_PreMaster", Master);
            foreach (ProdBuyMeta Item in PreInfo.ProdList.each())
            {
                // PIDs are 1-based list positions.
                Sql.AddInsert("Buy_PreDetail", new smap("SID", SID, "PID", (PreInfo.ProdList.IndexOf(Item) + 1).ToStr(), "ProdNo", Item.ProdNo, "ProdName", Item.ProdName, "BuyType", sys._i(Item.BuyType), "ItemCnt", Item.ItemCnt.ToStr(), "Price", Item.Price.ToStr(), "ItemPrice", Item.ItemPrice.ToStr(), "ItemSum", Item.ItemSum.ToStr(), "DepNo", Item.DepNo, "Tast", Item.Tast));
            }
            Sql.AddInsert("Buy_PreGive", BuySaleOrder.GetGiveData(SID, PreInfo.GiveList));
            // Payment PIDs start at 1; BuyPreCancel numbers its refund rows after them.
            foreach (PayMeta Item in PreInfo.PayList.each()) Sql.AddInsert("Buy_PrePay", new smap("SID", SID, "PID", (PreInfo.PayList.IndexOf(Item) + 1).ToStr(), "PayNo", Item.PayNo, "PayAmt", Item.PayAmt.ToStr(), "PayInfo", Item.PayInfo, "ShiftSID", Config.ShiftSID));
            Sql.Add(BuySaleOrder.GetCardSql(PreInfo.PayList));
            return Sql;
        }

        public bool ExecyteSQL(DBSql Sql)
        {
            return Sql != null && m_DB.ExecyteSQL(Sql, true);
        }
    }
}
