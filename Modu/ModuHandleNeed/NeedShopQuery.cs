/*
 * Reads shop requisitions from the server database: audited masters matching a caller's filter,
 * ordered by AuditTime, and one requisition's lines ordered by ProdNo. Each row is wrapped in its
 * meta class.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleNeed
{
    // 门店要货单查询：Need_ShopMaster、Need_ShopDetail
    public class NeedShopQuery
    {
        private BaseDB m_DB;

        public NeedShopQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 审核了的要货单
        public NeedShopMasterList QueryAuditList(DBWhere Where)
        {
            DBWhere Audit = new DBWhere();
            Audit.Add("AuditFlag", AuditState.Audited);
            // The audit condition is kept in its own DBWhere and merged with the caller's filter
            // rather than added to it.
            return new NeedShopMasterList(m_DB.GetSqlTable("Need_ShopMaster", DBWhere.Merge(Where, Audit), "AuditTime"));
        }

        public BaseMetaList<NeedShopDetailMeta> GetOrderDetail(string SID)
        {
            BaseMetaList<NeedShopDetailMeta> List = new BaseMetaList<NeedShopDetailMeta>();
            // An unknown SID gives an empty list.
            foreach (smap Row in m_DB.GetSqlTable("Need_ShopDetail", new DBWhere("SID", SID), "ProdNo").each()) List.Add(new NeedShopDetailMeta(Row));
            return List;
        }
    }
}
