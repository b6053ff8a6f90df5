/*
 * Reads and edits the tags attached to one card, one Card_Tag row per card and tag pair. Every
 * call goes to the server database taken at construction.
 */
using ModuBase;
using ModuData;

namespace ModuHandleCard
{
    // 卡上的标签：Card_Tag
    public class CardTagOrder
    {
        private BaseDB m_DB;

        public CardTagOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public vstring GetTag(string CardNo)
        {
            // The card's tag numbers are returned sorted by TagNo.
            return m_DB.GetSqlTable("Card_Tag", "TagNo", new DBWhere("CardNo", CardNo), "TagNo").Tovstring("TagNo");
        }

        public bool AddTag(string CardNo, string TagNo)
        {
            DBSql Sql = new DBSql();
            // No check for an existing pair is made before inserting.
            Sql.AddInsert("Card_Tag", new smap("CardNo", CardNo, "TagNo", TagNo));
            return m_DB.ExecyteSQL(Sql, false);
        }

        public bool DelTag(string CardNo, string TagNo)
        {
            DBWhere Where = new DBWhere("CardNo", CardNo);
            Where.Add("TagNo", TagNo);
            DBSql Sql = new DBSql();
            // Only the row matching both the card and the tag is removed.
            Sql.AddDel("Card_Tag", Where);
            return m_DB.ExecyteSQL(Sql, false);
        }
    }
}
