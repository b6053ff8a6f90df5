/*
 * Queries takeaway orders for the configured shop through BuyTakeQuery and shapes them into the
 * entity types the takeaway views bind. GetQuickEntity loads today's matching orders, loads their
 * details in one further query, and splits them into three lists. It then adds per-type counts for
 * the whole day. The other two methods serve the order list view by date and mode, and the detail
 * pane by SID.
 */
using System.Linq;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuInterTake;

namespace CalreZa.Take
{
    class TakeOrderHandle
    {
        private BuyTakeQuery m_TakeQuery = null;

        public TakeOrderHandle(ConnectManag Connect)
        {
            m_TakeQuery = new BuyTakeQuery(Connect);
        }

        private DBWhere GetQuickWhere()
        {
            DBWhere Where = new DBWhere();
            // The range runs from the given day to 23:59:59 of that day.
            Where.Add("OptTime", sys.GetDay(), sys.GetDay() + " 23:59:59");

            DBWhere OR = new DBWhere();
            // The state and after-state conditions are joined through AddOR. GetQuickEntity then
            // splits the loaded rows by checking these conditions again in code.
            OR.AddIn("State", BuyTakeState.wait, BuyTakeState.buy);
            OR.AddIn("AfterState", BuyTakeAfterState.applyRefund, BuyTakeAfterState.agreeRefund);
            Where.AddOR(OR);

            return Where;
        }

        public QuickEntityMeta GetQuickEntity()
        {
            // 外卖订单
            BuyTakeMasterList MasterList = m_TakeQuery.QueryOrderList(Config.ShopNo, GetQuickWhere());
            // Details are fetched once for the distinct SIDs and matched to each master by
            // OrderEntityList.
            BaseMetaList<BuyTakeDetailMeta> DetailList = m_TakeQuery.GetOrderDetail(MasterList.Distinct(s => s.SID));

            // 主界面
            QuickEntityMeta Entity = new QuickEntityMeta();
            Entity.WaitList = new OrderEntityList(MasterList.Where(s => s.State == BuyTakeState.wait), DetailList);
            Entity.BuyList = new OrderEntityList(MasterList.Where(s => s.State == BuyTakeState.buy), DetailList);
            // The refund list leaves out already-state orders, the same rule as
            // OrderEntityMeta.IsAfter.
            Entity.RefundList = new OrderEntityList(MasterList.Where(s => s.State != BuyTakeState.already && sys.IsIn(s.AfterState, BuyTakeAfterState.applyRefund, BuyTakeAfterState.agreeRefund)), DetailList);

            DBWhere Where = new DBWhere();
            // The summary counts use only the date range, so they include orders in any state.
            Where.Add("OptTime", sys.GetDay(), sys.GetDay() + " 23:59:59");
            Entity.SetSummary(m_TakeQuery.QueryOrderCount(Config.ShopNo, Where));

            return Entity;
        }
    
        public OrderEntityList GetyOrderEntity(TakeQueryMode Mode,string Day)
        {
            DBWhere Where = new DBWhere();
            Where.Add("OptTime", Day, Day + " 23:59:59");
            // Any mode other than Wait, Buy or Refund, such as the view's starting Order mode,
            // adds no state condition and returns all orders of that day.
            if (Mode == TakeQueryMode.Wait) Where.Add("State", BuyTakeState.wait);
            if (Mode == TakeQueryMode.Buy) Where.Add("State", BuyTakeState.buy);
            if (Mode == TakeQueryMode.Refund) Where.AddIn("AfterState", BuyTakeAfterState.applyRefund , BuyTakeAfterState.agreeRefund);

            BuyTakeMasterList MasterList = m_TakeQuery.QueryOrderList(Config.ShopNo, Where);
            // The list is built without details, so ProdInfo and ProdList stay unset.
            return new OrderEntityList(MasterList);
        }

        public OrderEntityMeta GetyOrderInfo(string SID)
        {
            BuyTakeMasterMeta Info=m_TakeQuery.GetOrderInfo(SID);
            BaseMetaList<BuyTakeDetailMeta> Detail = m_TakeQuery.GetOrderDetail(SID);
            return new OrderEntityMeta(Info, Detail);
        }
    }
}
