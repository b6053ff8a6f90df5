/*
 * Holds the top-of-screen state of a sale: seat and meal-type data, and the user and search state
 * shown in the control bar. The getters return the held objects themselves, so views bound to them
 * see later changes made here.
 */
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCard;

namespace CalreZa.Sale
{
    class SaleHeadHandle
    {
        SeatEntityMeta m_SeatData;
        ManageEntityMeta m_ManageData;

        //构造函数
        public SaleHeadHandle(ConnectManag Connect)
        {
            m_SeatData = new SeatEntityMeta();
            m_ManageData = new ManageEntityMeta();
        }

        //初始化数据
        public void InitData() 
        { ; }

        //获取桌位数据
        public SeatEntityMeta GetSeatViewData()
        {
            return m_SeatData;
        }

        //获取视图数据
        public ManageEntityMeta GetManageViewData()
        {
            return m_ManageData;
        }

        //切换就餐方式
        public void SwitchMeal()
        {
            // Any meal type other than Pack switches to Pack, so toggling from an unset value
            // lands on Pack.
            if(m_SeatData.MealType == BuyMealType.Pack) 
            {
                m_SeatData.MealType = BuyMealType.Eat;
            }
            else
            {
                m_SeatData.MealType = BuyMealType.Pack;
            }
        }

        //设置用户
        public void SetUserInfo(CardInfoMeta CardInfo)
        {
            if (CardInfo == null)
            {
                m_ManageData.UserInfo = null;
            }
            else 
            {
                // A card becomes a WxCorp user whose UserID is the card number, with the card kept
                // in CardInfo and its values copied in through SetValue.
                BuyUserMeta WxCorpInfo = new BuyUserMeta();
                WxCorpInfo.UserType = BuyUserType.WxCorp;
                WxCorpInfo.UserID = CardInfo.CardNo;
                WxCorpInfo.CardInfo = CardInfo;
                WxCorpInfo.SetValue(CardInfo.GetValue());
                m_ManageData.UserInfo = WxCorpInfo;
            }
        }

        public void SearchClear()
        {
            m_ManageData.Search = "";
        }
    }
}
