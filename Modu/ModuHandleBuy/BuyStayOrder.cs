/*
 * Holds a cart for later. SaleStay and PreStay build the header fields for their kind and pass
 * them to Stay. Stay adds the SID, shop and time and writes the master and line rows in one batch.
 * DellStay removes the rows for an SID from both tables.
 */
using System;
using ModuBase;
using ModuConfig;
using ModuData;

namespace ModuHandleBuy
{
    // 挂单：Buy_StayMaster、Buy_StayDetail（口味、套餐成员以文本存于行上，取单时整单恢复）
    public class BuyStayOrder
    {
        private BaseDB m_DB;

        public BuyStayOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public bool SaleStay(ProdBuyList ProdList, BuySeatMeta SeatInfo)
        {
            smap Master = new smap("StayType", sys._i(BuyStayType.Sale));
            // Seat fields are only written when seat info is given.
            if (SeatInfo != null) Master.Add(new smap("SeatNo", SeatInfo.SeatNo, "MealNum", SeatInfo.MealNum.ToStr(), "MealType", sys._i(SeatInfo.MealType)));
            return Stay(ProdList, Master);
        }

        public bool PreStay(ProdBuyList ProdList, PreUserMeta UserInfo)
        {
            // UserInfo must not be null; only the name and mobile are kept.
            return Stay(ProdList, new smap("StayType", sys._i(BuyStayType.Pre), "UserName", UserInfo.UserName, "UserMobile", UserInfo.UserMobile));
        }

        private bool Stay(ProdBuyList ProdList, smap Master)
        {
            string SID = sys.GetSID();
            Master.Add(new smap("SID", SID, "ShopNo", Config.ShopNo, "OptTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            vmap Detail = new vmap();
            foreach (ProdBuyMeta Item in ProdList.each())
            {
                smap Row = Item.GetValue().CutKay("ProdNo,ProdName,BuyType,ItemCnt,Price,ItemPrice,Discount,ItemSum,DepNo,Tast,Note,CustomPrice,CustomDiscount,CustomFloat");
                // PIDs are 1-based, in cart order.
                Row.Add(new smap("SID", SID, "PID", (Detail.size() + 1).ToStr()));
                // Taste and pack lists are turned into text, empty when absent;
                // BuyStayQuery.GetProdBuyList parses them back.
                Row.Add("TastData", Item.TastList == null ? "" : sys.vmapTostring(Item.TastList.ToVmap()));
                Row.Add("PackData", Item.PackProd == null ? "" : sys.vmapTostring(Item.PackProd.ToVmap()));
                Detail.Add(Row);
            }
            DBSql Sql = new DBSql();
            Sql.AddInsert("Buy_StayMaster", Master);
            Sql.AddInsert("Buy_StayDetail", Detail);
            return m_DB.ExecyteSQL(Sql, true);
        }

        public bool DellStay(string SID)
        {
            DBSql Sql = new DBSql();
            Sql.AddDel("Buy_StayMaster", new DBWhere("SID", SID));
            Sql.AddDel("Buy_StayDetail", new DBWhere("SID", SID));
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
