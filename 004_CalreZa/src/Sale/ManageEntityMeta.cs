/*
 * Defines view entities for the sale screen: control bar state with search text, the current user
 * and a note count; payment totals held as display strings; and a side-panel product row with
 * flags for quantity, StayCount, pack and taste. Every flag is a read-only property derived from
 * the underlying fields.
 */
using ModuBase;
using ModuHandleBuy;

namespace CalreZa.Sale
{
    //控制数据实体
    class ManageEntityMeta : BaseMeta
    {
        public string Search { get; set; }
        /// <summary>
        /// Null means no user is attached; the properties below read it with different fallbacks.
        /// </summary>
        public BuyUserMeta UserInfo = null;
        public bool IsUser
        {
            get
            {
                return UserInfo != null;
            }
        }
        public string UserName
        {
            get 
            {
                // Gives null without a user, while CardNo gives "" and UserBalance gives 0.
                return UserInfo?.Name;
            }
        }
        public double UserBalance
        {
            get
            {
                return UserInfo != null ? UserInfo.Balance : 0;
            }
        }

        public string CardNo
        {
            get
            {
                return UserInfo != null ? UserInfo.UserID : "";
            }
        }

        public int NoteCount { get; set; }
        public bool IsNote
        {
            get
            {
                return NoteCount > 0;
            }
        }
    }


    //支付数据实体
    class PayEntityMeta : BaseMeta
    {
        //商品合计
        public string ProdTotal { get; set; }

        //优惠合计
        public string BuyPre { get; set; }

        //预订节点
        public string PreType { get; set; }
   

        //消费合计
        public string BuyPay { get; set; }
    }

    //侧边商品条目
    class SiderEntityMeta : ProdBuyMeta
    {
        // 序列总数
        public int StayCount { get; set; }

        //是否有数量
        public bool IsQty
        {
            get
            {
                // True only for a count above zero, so a row set to 0 shows no quantity.
                return ItemCnt > 0;
            }
        }

        //是否有序列
        public bool IsStay { 
            get 
            {
                return StayCount > 0;
            }
        }
      
        public bool IsPack 
        {
            get 
            {
                // True only when BuyType is Pack.
                return BuyType == ModuHandleBuy.ProdBuyType.Pack;
            }
        }

        public bool IsTast
        {
            get
            {
                return !sys.IsNullOrEmpty(Tast);
            }
        }

        public SiderEntityMeta() { ; }
        public SiderEntityMeta(smap item) 
        {
            SetValue(item);
        }
    }
}
