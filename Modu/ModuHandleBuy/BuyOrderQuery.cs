/*
 * Queries sale or pre-order documents by joining a table prefix with Master, Detail, Pay or Give.
 * Master rows are the entry point: lookups by shop return the newest first, and the other tables
 * are read by SID in PID order. The explicit interface methods map BaseShopQueryInter onto these
 * same queries and convert the lists to rows.
 */
using ModuBase;
using ModuData;
using ModuHandleGive;
using ModuHandleOrder;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 单据查询的公共部分：<Head>Master、<Head>Detail、<Head>Pay、<Head>Give 四表（Head 为 Buy_Sale、Buy_Pre）
    public class BuyOrderQuery : BaseShopQueryInter
    {
        protected BaseDB m_DB;
        private string m_Head;

        public BuyOrderQuery(ConnectManag Connect, string Head)
        {
            m_DB = Connect.GetServerDB();
            m_Head = Head;
        }

        protected vmap QueryMaster(string ShopNo, DBWhere Where)
        {
            DBWhere Shop = new DBWhere("ShopNo", ShopNo);
            Shop.Add(Where);
            // The shop condition is combined with the caller's Where; e.g. Head Buy_Sale reads
            // Buy_SaleMaster.
            return m_DB.GetSqlTable(m_Head + "Master", Shop, "OptTime DESC");
        }

        protected smap GetMaster(string SID)
        {
            return m_DB.GetSqlTable(m_Head + "Master", new DBWhere("SID", SID)).GetTop();
        }

        public BaseMetaList<BuyDetailMeta> GetOrderDetail(string SID)
        {
            return GetOrderDetail<BaseMetaList<BuyDetailMeta>>(SID);
        }

        public TList GetOrderDetail<TList>(string SID) where TList : BaseMetaList<BuyDetailMeta>, new()
        {
            TList List = new TList();
            List.AddRange(m_DB.GetSqlTable(m_Head + "Detail", new DBWhere("SID", SID), "PID"));
            return List;
        }

        public PayList GetPayList(string SID)
        {
            PayList List = new PayList();
            // The LEFT JOIN keeps pay rows whose PayNo has no type entry; SID is passed as a
            // parameter, and PayMode is returned as PayType.
            List.AddRange(m_DB.GetSqlQuery("SELECT p.*, t.PayName, t.PayMode AS PayType FROM " + m_Head + "Pay p LEFT JOIN Dict_PayType t ON t.PayNo = p.PayNo WHERE p.SID = @SID ORDER BY p.PID", new smap("SID", SID)));   //带付款方式名称与类别
            return List;
        }

        public GiveDetailList GetGiveList(string SID)
        {
            return new GiveDetailList(m_DB.GetSqlTable(m_Head + "Give", new DBWhere("SID", SID), "PID"));
        }

        // 单据打印到小票机
        public bool OrderPrint(string ShopNo, string SID)
        {
            smap Master = GetMaster(SID);
            // Returns false only when the master row is missing; the order may have no detail
            // lines.
            if (Master == null) return false;
            // The receipt is one header line, then one line per detail with name, count and line
            // total, then the total taken from Consume.
            string Text = "单号 " + SID + "  " + Master["OptTime"] + "\n";
            foreach (BuyDetailMeta Item in GetOrderDetail(SID).each()) Text += Item.ProdName + " ×" + Item.ItemCnt.ToStr() + "  " + Item.ItemSum.ToStr() + "\n";
            ReceiptPrint.ReceiptPrinter.Print(Text + "合计 " + Master["Consume"]);
            return true;
        }

        #region BaseShopQueryInter
        vmap BaseShopQueryInter.QueryOrderList(string ShopNo, DBWhere Where) { return QueryMaster(ShopNo, Where); }
        /// <summary>
        /// Unlike the shop overload, this applies no shop filter.
        /// </summary>
        vmap BaseShopQueryInter.QueryOrderList(DBWhere Where) { return m_DB.GetSqlTable(m_Head + "Master", Where, "OptTime DESC"); }
        vmap BaseShopQueryInter.QueryBadgeList(string ShopNo, QueryBadgeType Type, DBWhere Where) { return QueryMaster(ShopNo, Where); }
        vmap BaseShopQueryInter.GetOrderDetail(string SID) { return GetOrderDetail(SID).ToVmap(); }
        vmap BaseShopQueryInter.GetPayList(string SID) { return GetPayList(SID).ToVmap(); }
        vmap BaseShopQueryInter.GetGiveList(string SID) { return GetGiveList(SID).ToVmap(); }
        smap BaseShopQueryInter.GetOrderInfo(string SID) { return GetMaster(SID); }
        #endregion
    }
}
