using ModuBase;
using ModuHandleCard;

namespace DaltaTorGive
{
    /// <summary>
    /// 宾客实体元数据
    /// </summary>
    class CardEntityMeta : BaseMeta
    {
        /// <summary>
        /// 宾客卡信息
        /// </summary>
        public CardInfoMeta CardInfo { get; set; }
        /// <summary>
        /// 动态筛选
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// 是否绑定卡
        /// </summary>
        public bool IsSign
        {
            get { return CardInfo != null; }
        }

        /// <summary>
        /// 卡类型名称
        /// </summary>
        public string TypeName
        {
            get
            {
                return CardInfo == null ? "" : CardInfo.Type.TypeName;
            }
        }
    }
}
