/*
 * Reads member cards and card types. Lookups by number, mobile or keyword build a CardInfoList
 * from Card_Info. CardTypeInfo and CardTagInfo serve type and tag lookups, and CardCalcuScore and
 * CardLaunchOrder also use CardTypeInfo. The formatting methods turn cards into display maps, and
 * the static helpers map stored codes to names.
 */
using System.Globalization;
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleCard
{
    // 会员卡：Card_Info，卡种 Card_TypeInfo
    public class CardOpera
    {
        private BaseDB m_DB;
        /// <summary>
        /// Read directly by CardCalcuScore and CardLaunchOrder.
        /// </summary>
        public TableInfo<CardTypeMeta> CardTypeInfo;
        public TableList<CardTagMeta, CardTagList> CardTagInfo;

        public CardOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            CardTypeInfo = new TableInfo<CardTypeMeta>(m_DB, "Card_TypeInfo", "TypeNo", "TypeName");
            CardTagInfo = new TableList<CardTagMeta, CardTagList>(m_DB, "Card_TagInfo", "TagNo", "TagName");
        }

        // 没有为 null
        public CardInfoMeta GetCardInfo(string CardNo)
        {
            return new CardInfoList(m_DB.GetSqlTable("Card_Info", new DBWhere("CardNo", CardNo))).GetTop();
        }

        // 卡号或手机号相同的卡
        public CardInfoList FindCardList(string CardKay)
        {
            // CardNo and Mobile go into one OR group, so a key matches either column exactly;
            // results are ordered by CardNo.
            DBWhere OR = new DBWhere("CardNo", CardKay);
            OR.Add("Mobile", CardKay);
            DBWhere Where = new DBWhere();
            Where.AddOR(OR);
            return new CardInfoList(m_DB.GetSqlTable("Card_Info", Where, "CardNo"));
        }

        // 卡号、手机号或姓名含关键字的卡
        public CardInfoList LikeCardList(string CardKay)
        {
            // A card matches when any one of the three LIKE tests holds.
            DBWhere OR = new DBWhere();
            OR.AddLike("CardNo", CardKay);
            OR.AddLike("Mobile", CardKay);
            OR.AddLike("Name", CardKay);
            DBWhere Where = new DBWhere();
            Where.AddOR(OR);
            return new CardInfoList(m_DB.GetSqlTable("Card_Info", Where, "CardNo"));
        }

        public CardInfoList FindMobile(string Mobile)
        {
            return new CardInfoList(m_DB.GetSqlTable("Card_Info", new DBWhere("Mobile", Mobile), "CardNo"));
        }

        // 去掉卡种不能在该门店支付的卡
        public CardInfoList FilterPayShopLimit(CardInfoList CardList, string ShopNo)
        {
            return CardList.Where<CardInfoList>(s =>
            {
                CardTypeMeta Type = CardTypeInfo.GetInfo(s.CardType);
                // Cards whose type is unknown or has no PayShop list are kept; otherwise ShopNo
                // must be one entry of PayShop.
                return Type == null || sys.IsNullOrEmpty(Type.PayShop) || sys.separ(Type.PayShop, ',').find(ShopNo);
            });
        }

        // 显示用：卡种名称、隐去中间四位的手机号、两位小数的余额与积分
        public smap FormatCardInfo(CardInfoMeta CardInfo)
        {
            // Example: 12345678901 shows as 123****8901; a number of any other length is shown
            // unchanged.
            string Mobile = CardInfo.Mobile.Length == 11 ? CardInfo.Mobile.Substring(0, 3) + "****" + CardInfo.Mobile.Substring(7) : CardInfo.Mobile;
            // Balance and Score use the invariant culture, so the decimal point does not change
            // with the machine's locale.
            return new smap("CardTypeName", CardTypeInfo.GetName(CardInfo.CardType), "Mobile", Mobile, "Balance", CardInfo.Balance.ToString("0.00", CultureInfo.InvariantCulture), "Score", CardInfo.Score.ToString("0.00", CultureInfo.InvariantCulture));
        }
    
        // 本店可发行的卡种：卡种编号 → 名称（IssueShop 为空即不限）
        public smap GetShopIssueType(string ShopNo)
        {
            smap Result = new smap();
            foreach (smap Row in m_DB.GetSqlTable("Card_TypeInfo", "TypeNo,TypeName,IssueShop", null, "TypeNo").each())
            {
                // Example: IssueShop "S1,S2" offers the type to S1 and S2 only.
                if (Row["IssueShop"] == "" || sys.separ(Row["IssueShop"], ',').find(ShopNo)) Result.Add(Row["TypeNo"], Row["TypeName"]);
            }
            return Result;
        }

        // 卡列表的行：卡号、姓名、电话、余额、积分、状态
        public vmap FormatCardInfo(CardInfoList CardList)
        {
            vmap Result = new vmap();
            // Each row holds only these six fields.
            foreach (CardInfoMeta Card in CardList.each()) Result.Add(Card.GetValue("CardNo,Name,Mobile,Balance,Score,State"));
            return Result;
        }

        /// <summary>
        /// Card state codes as stored in CardInfoMeta.State.
        /// </summary>
        public static smap GetStateTypeMap()
        {
            return new smap("0", "未发行", "1", "正常", "2", "挂失", "3", "作废");
        }

        public static string GetDiscTypeName(int DiscType)
        {
            // Unknown codes give an empty name.
            return new smap("0", "不打折", "1", "会员价", "2", "折扣").Get(DiscType.ToStr(), "");
        }

        public static string GetScoreTypeName(int ScoreType)
        {
            return new smap("0", "不积分", "1", "按金额积分").Get(ScoreType.ToStr(), "");
        }
    }
}
