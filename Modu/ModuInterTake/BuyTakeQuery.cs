/*
 * Queries takeaway order headers and item lines from the server database. Order lists always start
 * from a ShopNo condition and are sorted by OptTime; counts reuse that list and tally it by
 * platform.
 */
using System;
using ModuBase;
using ModuData;

namespace ModuInterTake
{
    // 外卖单查询：Take_OrderMaster、Take_OrderDetail
    public class BuyTakeQuery
    {
        private BaseDB m_DB;

        public BuyTakeQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public BuyTakeMasterList QueryOrderList(string ShopNo, DBWhere Where)
        {
            DBWhere Shop = new DBWhere("ShopNo", ShopNo);
            // The caller's conditions are added to the shop condition rather than replacing it.
            Shop.Add(Where);
            return new BuyTakeMasterList(m_DB.GetSqlTable("Take_OrderMaster", Shop, "OptTime"));
        }

        public map<BuyTakeType, int> QueryOrderCount(string ShopNo, DBWhere Where)
        {
            BuyTakeMasterList List = QueryOrderList(ShopNo, Where);
            map<BuyTakeType, int> Result = new map<BuyTakeType, int>();
            // Every BuyTakeType value gets an entry, including zero; e.g. 3 MeiTuan and 1 Mini
            // orders give MeiTuan 3, EleMe 0, Mini 1.
            foreach (BuyTakeType Type in Enum.GetValues(typeof(BuyTakeType))) Result.Add(Type, List.FindAll(s => s.TakeType == Type).Count);
            return Result;
        }

        public BaseMetaList<BuyTakeDetailMeta> GetOrderDetail(vstring SID)
        {
            // Lines are ordered by SID then PID, so each order's items stay together.
            return new BaseMetaList<BuyTakeDetailMeta>(m_DB.GetSqlTable("Take_OrderDetail", new DBWhere("SID", SID), "SID,PID"));
        }

        public BaseMetaList<BuyTakeDetailMeta> GetOrderDetail(string SID)
        {
            return GetOrderDetail(new vstring(SID));
        }

        public BuyTakeMasterMeta GetOrderInfo(string SID)
        {
            BuyTakeMasterList List = new BuyTakeMasterList(m_DB.GetSqlTable("Take_OrderMaster", new DBWhere("SID", SID)));
            return List.GetTop();
        }
    }
}
