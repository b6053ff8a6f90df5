/*
 * Reads move orders back: master lists by type, per-order sums of a detail column, and the
 * starting lines of a new order. QueryMaster adds the type condition to the caller's filter and
 * orders by OptTime, and both list queries build on it.
 */
using ModuBase;
using ModuData;

namespace ModuHandleMove
{
    // 出入库单查询：Move_OrderMaster、Move_OrderDetail
    public class MoveQuery
    {
        private BaseDB m_DB;

        public MoveQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        /// <summary>
        /// Adds MoveType to the caller's DBWhere object itself, so that object changes.
        /// </summary>
        private BaseMetaList<MoveMasterMeta> QueryMaster(MoveManageType Type, DBWhere Where)
        {
            Where.Add("MoveType", Type);
            return new BaseMetaList<MoveMasterMeta>(m_DB.GetSqlTable("Move_OrderMaster", Where, "OptTime"));
        }

        // 配送给本店、尚未调拨入库的单据
        public BaseMetaList<MoveMasterMeta> QueryAssignList(string ShopNo, string HandType)
        {
            DBWhere Where = new DBWhere("InShopNo", ShopNo);
            Where.Add("HandType", HandType);
            // Collects RelateSID from every transfer-in of any shop; a dispatch drops out once any
            // transfer-in points at its SID.
            vstring Received = QueryMaster(MoveManageType.AllotIn, new DBWhere()).Tovstring(s => s.RelateSID);
            return QueryMaster(MoveManageType.ToAllot, Where).Where(s => !Received.find(s.SID));
        }

        // 本店关联该单号的采购入库单
        public BaseMetaList<MoveMasterMeta> QueryBuyInList(string ShopNo, string RelateNo)
        {
            DBWhere Where = new DBWhere("InShopNo", ShopNo);
            Where.Add("RelateNo", RelateNo);
            // Matches on both InShopNo and RelateNo, so one reference number can have several
            // receipts.
            return QueryMaster(MoveManageType.BuyIn, Where);
        }

        // 单据 → 明细列 Field 之和
        public smap GetDetailSum(vstring SID, string Field)
        {
            smap Sum = new smap();
            foreach (smap Row in m_DB.GetSqlTable("Move_OrderDetail", new DBWhere("SID", SID), null).each())
            {
                // Sums per SID as text. With an unset entry converting to 0, rows of order A with
                // 2 and 3 end as "5".
                Sum[Row["SID"]] = (Sum[Row["SID"]].ToDouble() + Row[Field].ToDouble()).ToStr();
            }
            return Sum;
        }

        // 新单的商品：关联单据或商品模板的商品，加上带来的商品（编号 → 数量）
        public BaseMetaList<MoveDetailMeta> GetNewDetail(MoveMasterMeta Master, smap ProdList)
        {
            // A related order's lines take priority; the product template is used only when
            // RelateSID is empty.
            vmap Data = Master.RelateSID != ""
                ? m_DB.GetSqlTable("Move_OrderDetail", "ProdNo,Qty", new DBWhere("SID", Master.RelateSID), "ProdNo")
                : m_DB.GetSqlTable("Move_ProdTempDetail", "ProdNo,Qty", new DBWhere("TempNo", Master.ProdTempNo), "ProdNo");
            // The extra products are appended rather than merged, so a product already present
            // becomes a second line.
            if (ProdList != null) Data.AddRange(ProdList.ToVmap("ProdNo", "Qty"));
            // ProdName and Price are filled from Dict_ProdInfo by ProdNo for every line, the
            // appended ones included.
            Data.SetValue("ProdNo", new vstring("ProdName", "Price"), m_DB.GetSqlTable("Dict_ProdInfo", "ProdNo,ProdName,Price", new DBWhere("ProdNo", Data.Tovstring("ProdNo")), null));
            return new BaseMetaList<MoveDetailMeta>(Data);
        }
    }
}
