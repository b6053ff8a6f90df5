/*
 * Supplies the choices offered when opening a move order: business types, warehouses, receiving
 * shops, open stock-take orders, templates, and the manager object for each move type. Most
 * lookups read the Move_HandType row for a type and business type, then filter Dict_ShopDep or the
 * shop list with InList, where an empty restriction column admits every value. The database and
 * the shop helper both come from the connection given to the constructor.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleMove
{
    // 出入库公共：业务类型 Move_HandType、盘点单 Move_InvenInfo、商品模板 Move_ProdTemp；
    // 各列表列（ShopInfo、DepInfo、InShopInfo、InDepInfo）逗号分隔，空为不限
    public class MoveOpera
    {
        /// <summary>
        /// Selects the type list for GetMoveTypeMap: Maneg adds dispatch, and Retail leaves it out.
        /// </summary>
        public enum QueryType
        {
            Retail,     // 零售门店
            Maneg       // 管理（含配送）
        }

        private BaseDB m_DB;
        private ShopOpera m_ShopOpera;

        public MoveOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ShopOpera = new ShopOpera(Connect);
        }

        public static smap GetMoveTypeMap(QueryType Type)
        {
            smap Map = new smap();
            // Retail gets five entries and Maneg six. The keys come from sys._i of the enum,
            // matching how MoveType is stored.
            if (Type == QueryType.Maneg) Map.Add(sys._i(MoveManageType.ToAllot), "配送");
            Map.Add(sys._i(MoveManageType.AllotOut), "调拨出库");
            Map.Add(sys._i(MoveManageType.AllotIn), "调拨入库");
            Map.Add(sys._i(MoveManageType.ReceiveIn), "领用入库");
            Map.Add(sys._i(MoveManageType.CurrStore), "盘点");
            Map.Add(sys._i(MoveManageType.BuyIn), "采购入库");
            return Map;
        }

        /// <summary>
        /// ToAllot, AllotOut and any other unlisted value fall to ManageAllot, which receives the
        /// type so it is kept on the master.
        /// </summary>
        public static ManageBase FindManage(MoveManageType Type)
        {
            switch (Type)
            {
                case MoveManageType.AllotIn: return new ManageAllotIn();
                case MoveManageType.ReceiveIn: return new ManageReceiveIn();
                case MoveManageType.CurrStore: return new ManageCurrStore();
                case MoveManageType.BuyIn: return new ManageBuyIn();
                default: return new ManageAllot(Type);
            }
        }

        private static bool InList(string List, string Value)
        {
            // Example: list "D1,D3" admits D3 but not D2, and list "" admits both.
            return List == "" || sys.separ(List, ',').find(Value);
        }

        private smap GetHandInfo(MoveManageType Type, string HandType)
        {
            DBWhere Where = new DBWhere("HandType", HandType);
            Where.Add("MoveType", Type);
            // Falls back to an empty map when no row matches, so callers can index the result
            // without a null check.
            return m_DB.GetSqlTable("Move_HandType", Where).GetTop() ?? new smap();
        }

        private smap GetDepMap(string ShopNo, Func<string, bool> Call)
        {
            vmap Data = m_DB.GetSqlTable("Dict_ShopDep", "DepNo,DepName", new DBWhere("ShopNo", ShopNo), "DepNo");
            // Filters the shop's warehouses with the caller's test and maps DepNo to DepName,
            // ordered by DepNo.
            return Data.Where(s => Call(s["DepNo"])).Tosmap("DepNo", "DepName");
        }

        // 门店可用的业务类型；Depots 非空时只取可用其中仓库的
        public smap GetShopHandTypeMap(MoveManageType Type, string ShopNo, string Depots)
        {
            vmap Data = m_DB.GetSqlTable("Move_HandType", new DBWhere("MoveType", sys._i(Type)), "HandType");
            vmap Depot = m_DB.GetSqlTable("Dict_ShopDep", "DepNo", new DBWhere("ShopNo", ShopNo), null);
            if (Depots != "") Depot = Depot.Where(s => sys.separ(Depots, ',').find(s["DepNo"]));
            // A business type passes if the shop is allowed by ShopInfo and at least one remaining
            // warehouse is allowed by DepInfo. If Depots leaves no warehouse, nothing passes, even
            // types whose DepInfo is empty.
            return Data.Where(s => InList(s["ShopInfo"], ShopNo) && Depot.Exists(d => InList(s["DepInfo"], d["DepNo"]))).Tosmap("HandType", "HandName");
        }

        // 本店（出库）仓库
        public smap GetHandDepMap(MoveManageType Type, string HandType, string ShopNo)
        {
            string DepInfo = GetHandInfo(Type, HandType)["DepInfo"];
            // Lists the own shop's warehouses allowed by the business type's DepInfo.
            return GetDepMap(ShopNo, s => InList(DepInfo, s));
        }

        // 入库门店的仓库
        public smap GetHandInDepMap(MoveManageType Type, string HandType, string InShopNo)
        {
            string DepInfo = GetHandInfo(Type, HandType)["InDepInfo"];
            // The receiving shop's warehouses are filtered by InDepInfo, a separate column from
            // the own-shop DepInfo.
            return GetDepMap(InShopNo, s => InList(DepInfo, s));
        }

        // 可入库的门店（本店除外）
        public ShopList GetHandInShop(string ShopNo, MoveManageType Type, string HandType)
        {
            string InShopInfo = GetHandInfo(Type, HandType)["InShopInfo"];
            // The own shop is dropped even when InShopInfo lists it or is empty.
            return m_ShopOpera.GetShopList().Where(s => s.ShopNo != ShopNo && InList(InShopInfo, s.ShopNo));
        }

        // 未完成的盘点单；Depots 非空时只取其中仓库的
        public MoveInvenList QueryInvenList(string ShopNo, string Depots)
        {
            DBWhere Where = new DBWhere("ShopNo", ShopNo);
            // State 0 marks a stock-take order that is not yet finished.
            Where.Add("State", 0);
            if (Depots != "") Where.AddIn("DepNo", sys.separ(Depots, ','));
            return new MoveInvenList(m_DB.GetSqlTable("Move_InvenInfo", Where, "InvenNo"));
        }

        // 有未完成盘点单的仓库
        public smap GetInvenDepMap(string HandType, string ShopNo)
        {
            // A warehouse is offered only if it has an open stock-take and the stock-take business
            // type allows it.
            vstring Depot = QueryInvenList(ShopNo, "").Tovstring(s => s.DepNo);
            string DepInfo = GetHandInfo(MoveManageType.CurrStore, HandType)["DepInfo"];
            return GetDepMap(ShopNo, s => Depot.find(s) && InList(DepInfo, s));
        }

        // 门店可用的商品模板；HandType 空为不限业务类型
        public smap GetProdTempMap(string ShopNo, MoveManageType Type, string HandType = "")
        {
            vmap Data = m_DB.GetSqlTable("Move_ProdTemp", new DBWhere("MoveType", sys._i(Type)), "TempNo");
            // A template must allow the shop, and it must allow the business type unless HandType
            // is empty.
            return Data.Where(s => InList(s["ShopInfo"], ShopNo) && (HandType == "" || InList(s["HandType"], HandType))).Tosmap("TempNo", "TempName");
        }
    }
}
