/*
 * Read-side helpers for pre-orders, built on the shared BuyOrderQuery base with the "Buy_Pre"
 * table prefix. Each list method builds a DBWhere and passes it with the shop number to
 * QueryMaster, then wraps the rows as PreMasterMeta. GetOrderInfo returns null when no master row
 * exists, and BuyPreCancel turns that into an error.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBuy
{
    // 预订单查询：Buy_PreMaster、Buy_PreDetail、Buy_PrePay、Buy_PreGive，修改记录 Buy_PreUserLog，配送状态 Delivery_OrderInfo
    public class BuyPreQuery : BuyOrderQuery
    {
        public BuyPreQuery(ConnectManag Connect) : base(Connect, "Buy_Pre")
        {
        }

        public PreMasterMeta GetOrderInfo(string SID)
        {
            smap Info = GetMaster(SID);
            if (Info == null) return null;
            PreMasterMeta Meta = new PreMasterMeta();
            Meta.SetValue(Info);
            return Meta;
        }

        public BaseMetaList<PreMasterMeta> GetWaitFinList(string ShopNo)
        {
            DBWhere Where = new DBWhere();
            // Open orders are the four states before pickup; Fin, Cancel and Refund are left out.
            Where.AddIn("State", PreStateType.Normal, PreStateType.Wait, PreStateType.Make, PreStateType.Prepare);
            return QueryPreList(ShopNo, Where);
        }

        public BaseMetaList<PreMasterMeta> GetSucceFinList(string ShopNo)
        {
            return QueryPreList(ShopNo, new DBWhere("State", sys._i(PreStateType.Fin)));
        }

        public BaseMetaList<PreMasterMeta> GetRefundList(string ShopNo)
        {
            DBWhere Where = new DBWhere();
            // Cancel and Refund together make up the refund view.
            Where.AddIn("State", PreStateType.Cancel, PreStateType.Refund);
            return QueryPreList(ShopNo, Where);
        }

        public BaseMetaList<PreMasterMeta> QueryPreList(string ShopNo, DBWhere Where)
        {
            return new BaseMetaList<PreMasterMeta>(QueryMaster(ShopNo, Where));
        }

        // 单号、顾客、电话含 Search
        public BaseMetaList<PreMasterMeta> QueryPreList(string ShopNo, string Search)
        {
            DBWhere Like = new DBWhere();
            Like.AddLike("ExchNo", Search);
            Like.AddLike("UserName", Search);
            Like.AddLike("UserMobile", Search);
            DBWhere Where = new DBWhere();
            // The three LIKE tests are grouped as one OR, so a match on any one column is enough.
            Where.AddOR(Like);
            return QueryPreList(ShopNo, Where);
        }

        public smap GetDeliveryState(vstring DeliverSID)
        {
            // Returns a map from delivery SID to its State, with one entry per delivery order
            // found.
            return m_DB.GetSqlTable("Delivery_OrderInfo", "SID,State", new DBWhere("SID", DeliverSID), null).Tosmap("SID", "State");
        }

        public vmap GetPreUserLog(string SID)
        {
            return m_DB.GetSqlTable("Buy_PreUserLog", new DBWhere("SID", SID), "OptTime");
        }
    }
}
