using ModuBase;
using ModuHandleCard;
using TorteRia;

namespace DalsaRio.Card.Entity
{
    /// <summary>
    /// 卡选择实体类
    /// </summary>
    class CardSelectEntityMeta : BaseMeta
    {
        /// <summary>
        /// 卡种类表
        /// </summary>
        public BaseMetaList<CardItemMeta> ItemList { get; set; }
        /// <summary>
        /// 卡项目数据
        /// </summary>
        public class CardItemMeta : CardInfoMeta
        {
            /// <summary>
            /// 卡种类名称
            /// </summary>
            public string CardTypeName { get; set; }
        }
    }
}
