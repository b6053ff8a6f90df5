/*
 * Works out, for each purchase order, the quantity still waiting to arrive, summed over its detail
 * rows.
 */
using System;
using ModuBase;
using ModuData;

namespace ModuHandlePurc
{
    // 采购查询
    public class PurcQueryOrder
    {
        private BaseDB m_DB;

        public PurcQueryOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 订单 SID → 待到货数（各商品 采购数 - 已到货数 之和）
        public smap QueryWaitArrive(vstring SID)
        {
            // Each requested SID starts at "0", so orders without detail rows still appear and the
            // loop always has an entry to add to.
            smap Result = SID.Tosmap(s => s, s => "0");
            foreach (smap Row in m_DB.GetSqlTable("Purc_OrderDetail", "SID,PurcQty,ArriveQty", new DBWhere("SID", SID), null).each())
            {
                Result[Row["SID"]] = (Result[Row["SID"]].ToDouble() + Math.Max(Row["PurcQty"].ToDouble() - Row["ArriveQty"].ToDouble(), 0)).ToStr();
            }
            return Result;
        }
    }
}
