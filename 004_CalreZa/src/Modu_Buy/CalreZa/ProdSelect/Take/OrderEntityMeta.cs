/*
 * Wraps takeaway order master rows with fields ready for display in the order views. These are a
 * product summary, type and after-sale names, a delivery-time tip and state flags. OrderEntityList
 * makes one wrapper per master row and can attach the detail rows whose SID matches that master.
 */
using System.Linq;
using System.Data;
using ModuBase;
using ModuInterTake;

namespace CalreZa.Take
{
    class OrderEntityMeta : BuyTakeMasterMeta
    {
        public OrderEntityMeta()
        {
        }

        public OrderEntityMeta(BuyTakeMasterMeta Master, BaseMetaList<BuyTakeDetailMeta> Detail)
        {
            SetValue(Master);
            // Each detail becomes name*count, joined with " , "; "Tea" with count 2 and "Cake"
            // with count 1 give "Tea*2 , Cake*1".
            ProdInfo = Detail.Tovstring(s => s.ProdName + "*" + s.ItemCnt.ToStr()).ToStr(" , ");
            ProdList = new BaseMetaList<DetailEntityMeta>(Detail.ToVmap());
        }

        public OrderEntityMeta(BuyTakeMasterMeta Master)
        {
            SetValue(Master);
        }

        public string TakeIcon
        {
            get
            {
                // Gives the enum member name of TakeType.
                return TakeType.ToString();
            }
        }

        public string TakeName
        {
            get
            {
                // The name is looked up in a map keyed by the integer value of TakeType.
                return BuyTakeOpera.GetTakeTypeMap()[TakeType.i()];
            }
        }

        public string AfterName
        {
            get
            {
                return BuyTakeOpera.GetAfterTypeMap()[AfterType.i()];
            }
        }

        public string UserFinTimeTip
        {
            get
            {
                // An empty time and a time whose first four characters are "1970" give the same
                // fixed text. Any other value is returned unchanged.
                if (sys.IsNullOrEmpty(UserFinTime)) return "立即送达";
                if (sys.SubString(UserFinTime, 0, 4) == "1970") return "立即送达";
                return UserFinTime;
            }
        }

        public bool IsWait
        {
            get
            {
                if (State == BuyTakeState.wait) return true;
                return false;
            }
        }

        public bool IsAfter
        {
            get
            {
                // Orders in the already state never count as after-sale, even with a refund
                // after-state. This is the same rule TakeOrderHandle uses for RefundList.
                if (State == BuyTakeState.already) return false;
                if (sys.IsIn(AfterState, BuyTakeAfterState.applyRefund, BuyTakeAfterState.agreeRefund)) return true;
                return false;
            }
        }

        public string ProdInfo { get; set; }

        public BaseMetaList<DetailEntityMeta> ProdList { get; set; }
    }

    class OrderEntityList : BaseMetaList<OrderEntityMeta>
    {
        public OrderEntityList()
        {
        }

        public OrderEntityList(BaseMetaList<BuyTakeMasterMeta> Master)
        {
            foreach (BuyTakeMasterMeta Item in Master.each())
            {
                Add(new OrderEntityMeta(Item));
            }
        }
        
        public OrderEntityList(BaseMetaList<BuyTakeMasterMeta> Master, BaseMetaList<BuyTakeDetailMeta> Detail)
        {
            foreach (BuyTakeMasterMeta Item in Master.each())
            {
                // Each order gets only the details with its own SID; an order with none gets an
                // empty ProdInfo.
                Add(new OrderEntityMeta(Item, Detail.Where(s => s.SID == Item.SID)));
            }
        }
    }

    class DetailEntityMeta : BuyTakeDetailMeta
    {
    }
}
