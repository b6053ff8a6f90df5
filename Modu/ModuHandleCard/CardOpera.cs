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
        public TableInfo<CardTypeMeta> CardTypeInfo;

        public CardOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            CardTypeInfo = new TableInfo<CardTypeMeta>(m_DB, "Card_TypeInfo", "TypeNo", "TypeName");
        }

        // 没有为 null
        public CardInfoMeta GetCardInfo(string CardNo)
        {
            return new CardInfoList(m_DB.GetSqlTable("Card_Info", new DBWhere("CardNo", CardNo))).GetTop();
        }

        // 卡号或手机号相同的卡
        public CardInfoList FindCardList(string CardKay)
        {
            DBWhere OR = new DBWhere("CardNo", CardKay);
            OR.Add("Mobile", CardKay);
            DBWhere Where = new DBWhere();
            Where.AddOR(OR);
            return new CardInfoList(m_DB.GetSqlTable("Card_Info", Where, "CardNo"));
        }

        // 卡号、手机号或姓名含关键字的卡
        public CardInfoList LikeCardList(string CardKay)
        {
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
                return Type == null || sys.IsNullOrEmpty(Type.PayShop) || sys.separ(Type.PayShop, ',').find(ShopNo);
            });
        }

        // 显示用：卡种名称、隐去中间四位的手机号、两位小数的余额与积分
        public smap FormatCardInfo(CardInfoMeta CardInfo)
        {
            string Mobile = CardInfo.Mobile.Length == 11 ? CardInfo.Mobile.Substring(0, 3) + "****" + CardInfo.Mobile.Substring(7) : CardInfo.Mobile;
            return new smap("CardTypeName", CardTypeInfo.GetName(CardInfo.CardType), "Mobile", Mobile, "Balance", CardInfo.Balance.ToString("0.00", CultureInfo.InvariantCulture), "Score", CardInfo.Score.ToString("0.00", CultureInfo.InvariantCulture));
        }
    }
}
