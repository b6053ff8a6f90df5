/*
 * Plain bound data for a card password page: title, card number, name, password and the Next
 * value.
 */
using ModuBase;
using ModuHandleCard;

namespace DalsaRio
{
    //卡片密码设置参数（供页面缓存操作）
    class CardPassEntityMeta : BaseMeta
    {
        public string Title { set; get; }
        
        public string CardNo { set; get; }
        
        public string Name { set; get; }
        
        public string Pass { set; get; }
        
        public string Next { set; get; }
    }
}
