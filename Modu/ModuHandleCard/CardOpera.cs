using ModuData;

namespace ModuHandleCard
{
    // 会员卡操作（后台只有 014 KpiPlanAssess 构造它，未调用成员）
    public class CardOpera
    {
        public CardOpera(ConnectManag Connect)
        {
        }
    }
}
