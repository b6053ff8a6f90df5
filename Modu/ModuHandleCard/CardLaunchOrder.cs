/*
 * Issues member cards. NewCardInfoMeta and NewOrderMeta prepare the card and order objects, and
 * VerifCard checks the mobile rule. Launch then writes the card and the order in one DBSql run.
 */
using System;
using ModuBase;
using ModuConfig;
using ModuData;

namespace ModuHandleCard
{
    // 发卡：新卡写入 Card_Info，制好的卡补上持卡人并置为正常，记发卡单 Card_LaunchOrder
    public class CardLaunchOrder
    {
        private BaseDB m_DB;
        private CardOpera m_CardOpera;

        public CardLaunchOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_CardOpera = new CardOpera(Connect);
        }

        public CardInfoMeta NewCardInfoMeta(string CardNo, string TypeNo)
        {
            CardTypeMeta Type = m_CardOpera.CardTypeInfo.GetInfo(TypeNo);
            // ReadType comes from the card type, and is 0 when the type is not found.
            return new CardInfoMeta() { CardNo = CardNo, CardType = TypeNo, ReadType = Type == null ? 0 : Type.ReadType };
        }

        public static string NewCardID(CardInfoMeta CardInfo)
        {
            // The card argument is not read; each call returns a fresh SID.
            return sys.GetSID();
        }

        // 同一手机号不能有两张同类卡
        public bool VerifCard(CardInfoMeta CardInfo, out string Err)
        {
            Err = "";
            // Cards without a mobile number skip the check.
            if (sys.IsNullOrEmpty(CardInfo.Mobile)) return true;
            DBWhere Where = new DBWhere("Mobile", CardInfo.Mobile);
            Where.Add("CardType", CardInfo.CardType);
            foreach (smap Row in m_DB.GetSqlTable("Card_Info", "CardNo", Where, null).each())
            {
                // Rows for this same card number are ignored, so re-issuing a made card passes;
                // with several clashes the last one fills the message.
                if (Row["CardNo"] != CardInfo.CardNo) Err = "手机号" + CardInfo.Mobile + "已有同类卡" + Row["CardNo"] + "！";
            }
            return Err == "";
        }

        public LaunchOrderMeta NewOrderMeta(CardLaunchType Type)
        {
            return new LaunchOrderMeta() { LaunchNo = sys.GetSID(), LaunchType = Type, ShopNo = Config.ShopNo, UserNo = Config.UserNo, OptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
        }

        public bool Launch(CardInfoMeta CardInfo, LaunchOrderMeta Order)
        {
            CardInfo.State = 1;
            CardInfo.LaunchTime = Order.OptTime;
            // Only these columns reach Card_Info; Balance, Score and the lookup fields are left
            // out.
            smap Card = CardInfo.GetValue("CardNo,CardType,Name,Mobile,CardPass,ReadType,CardID,Sex,IDCard,Address,BirthDate,LaunchTime,State");
            DBSql Sql = new DBSql();
            // Launch inserts a new row, and Device updates the existing row by CardNo.
            if (Order.LaunchType == CardLaunchType.Launch) Sql.AddInsert("Card_Info", Card);
            else Sql.AddUp("Card_Info", Card, new DBWhere("CardNo", CardInfo.CardNo));
            // The order row also records the card number and type.
            smap Row = Order.GetValue();
            Row["CardNo"] = CardInfo.CardNo;
            Row["CardType"] = CardInfo.CardType;
            Sql.AddInsert("Card_LaunchOrder", Row);
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
