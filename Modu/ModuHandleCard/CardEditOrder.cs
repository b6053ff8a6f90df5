/*
 * Changes a card's password in Card_Info.
 */
using ModuBase;
using ModuData;

namespace ModuHandleCard
{
    // 会员卡资料修改
    public class CardEditOrder
    {
        private BaseDB m_DB;

        public CardEditOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // PassCode 为 CardVerif.EncryptPass 的结果
        public bool EditPass(CardInfoMeta CardInfo, string PassCode)
        {
            DBSql Sql = new DBSql();
            Sql.AddUp("Card_Info", new smap("CardPass", PassCode), new DBWhere("CardNo", CardInfo.CardNo));
            // When the update fails the object keeps its old CardPass, so it matches the stored
            // row in either case.
            if (!m_DB.ExecyteSQL(Sql, false)) return false;
            CardInfo.CardPass = PassCode;
            return true;
        }
    }
}
