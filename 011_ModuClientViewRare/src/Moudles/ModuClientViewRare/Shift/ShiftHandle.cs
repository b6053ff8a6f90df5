/*
 * Gives the handover screen its data and actions for the current shop and shift from Config. The
 * constructor loads the shift's cash rows once. All later calls work on that snapshot and then
 * save it. Separately, the BJD print data is turned into DetailEntityList groups by matching
 * parameter names against fixed substrings.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleCorp;
using ModuPrint;
using System;
using System.Linq;
using ModuHandlePrint;
using ModuHandlePay;
using ModuHandleRare;

namespace DaltaTorRare.Shift
{
    class ShiftHandle
    {
        PrintOpera m_PrintOpera;
        PayTypeOpera m_PayOpera;
        ShiftBuyOpera m_ShiftOpera;
        RareShiftQuery m_ShiftQuery;
        RareShiftOrder m_ShiftOrder;
        /// <summary>
        /// Loaded once in the constructor. GetShiftList, GetShiftDiff and SaveShift all use this
        /// same instance, so changes made to its rows reach the save.
        /// </summary>
        RareShiftCashList m_ShiftList;
        public ShiftHandle(ConnectManag Connect)
        {
            m_PayOpera = new PayTypeOpera(Connect);
            m_PrintOpera = new PrintOpera(Connect);
            m_ShiftOpera = new ShiftBuyOpera(Connect);
            m_ShiftQuery = new RareShiftQuery(Connect);
            m_ShiftOrder = new RareShiftOrder(Connect);
            m_ShiftList = m_ShiftQuery.QueryShiftCash(Config.ShopNo, Config.ShiftSID);
        }
        public string GetShiftTime()
        {
            ShiftBuyLogMeta ShiftBuy = m_ShiftOpera.GetShiftLong(Config.ShiftSID);
            if (ShiftBuy == null)
                return "";           
            // The range runs from the logged start time to the system time at the moment of the
            // call.
            return ShiftBuy.StartTime + " 到 " + sys.GetTime();
        }
        public RareShiftCashList GetShiftList()
        {
            m_ShiftList.ForEach(s => s.DiffAmt = s.TurnAmt - s.Balance + s.SpareAmt);
            return m_ShiftList;
        }
        public DetailEntityList GetShiftDetail()
        {
            // The print parameters are flattened into a name-to-string map and passed to
            // DetailEntityList for grouping.
            ParamMetaList Param = m_PrintOpera.GetPrintSource(PrintOrderType.BJD).GetPrintData(Config.ShiftSID).Param;
            return new DetailEntityList(Param.Tosmap(s=>s.Name,s=>s.Value.ToString()));
        }
        public vstring GetShiftDiff()
        {
            // The difference is recomputed from the amounts, not read from DiffAmt. Rows count as
            // differing when sys.IsEqual says the result isn't 0.
            return m_ShiftList.Where(s => !sys.IsEqual((s.TurnAmt-s.Balance+s.SpareAmt),0)).Tovstring(s=>s.PayName);
        }
        public bool VerifShift(out string Err)
        {
            // Pending background order sync blocks the handover before the order-level check runs.
            if (BaseOrder<RareShiftMasterMeta,RareShiftDetailMeta>.IsSynchWait())
            {
                Err = "后台有待同步订单,请稍后再试！";
                return false;
            }
            if (!m_ShiftOrder.VerifOrder(Config.ShiftSID, out Err))
                return false;
            return true;
        }
        public RareShiftMasterMeta SaveShift(out string Err)
        {
            // The lock check runs again at save time, separately from VerifShift.
            if (!m_ShiftOrder.VerifLock(Config.ShiftSID, out Err))
                return null;
            RareShiftMasterMeta Meta = m_ShiftOrder.NewShiftMaster(Config.ShiftSID);
            // On failure the newly created master is discarded and null signals the error through
            // Err.
            if (!m_ShiftOrder.SaveOrder(Meta, m_ShiftList) )
            {
                Err = "交接失败！";
                return null;
            }
            return Meta;
        }
        public void PrintShift(string ShiftSID)
        {
            m_ShiftOrder.PrintOrder(Config.ShopNo,ShiftSID);
        }

    }

    class DetailEntityList : BaseMetaList<DetailEntityMeta>
    {
        public DetailEntityList()
        {
        }
        /// <summary>
        /// Checks run in order and the first match wins. For example, "现购合计" lands in "现购", not
        /// "上缴". A name containing both "卡" and "券" goes to "卡".
        /// </summary>
        private string GetGroupKay(string Name)
        {
            // Without this case, "当前时间" would reach the "Time" rule, since "时间" sits at index 2.
            if (Name == "当前时间")
                return "";
            // The test is > 0, so a name beginning with "时间" doesn't match here.
            if (Name.IndexOf("时间") > 0)
                return "Time";
            if (Name.IndexOf("现购") >= 0)
                return "现购";
            if (Name.IndexOf("单均消费") >= 0)
                return "现购";
          
            if (Name.IndexOf("优惠") >= 0)
                return "优惠";
            if (Name.IndexOf("预订") >= 0)
                return "预订";
            if (Name.IndexOf("卡") >= 0)
                return "卡";
            if (Name.IndexOf("券") >= 0)
                return "券";
            if (Name.IndexOf("大客户") >= 0)
                return "大客户";
            if (Name.IndexOf("小额") >= 0)
                return "小额收支";
            if (Name.IndexOf("商品领用") >= 0)
                return "库存";
            if (Name.IndexOf("商品报损") >= 0)
                return "库存";
            if (Name.IndexOf("库") >= 0)
                return "库存";
            if (Name.IndexOf("盘点") >= 0)
                return "库存";
            // As with "时间", "合计" matches only when it is not at the start of the name.
            if (Name.IndexOf("合计") > 0)
                return "上缴";
            return "";
        }
        public DetailEntityList(smap Param)
        {
            map<string, BaseMetaList<DetailEntityMeta.ItemMeta>> list = new map<string, BaseMetaList<DetailEntityMeta.ItemMeta>>();
            foreach (var pair in Param.each())
            {
                string GroupKay = GetGroupKay(pair.Key);
                // Names that match no rule are dropped from the detail list.
                if (GroupKay == "")
                    continue;
                // The first item for a group creates its list, and later items are appended in the
                // order the map yields them.
                if (!list.find(GroupKay))
                {
                    list[GroupKay] = new BaseMetaList<DetailEntityMeta.ItemMeta>();
                }
                list[GroupKay].Add(new DetailEntityMeta.ItemMeta() { Name = pair.Key, Value = pair.Value });
            }
            // Each group becomes one DetailEntityMeta row, holding its items and a
            // collapsed/expanded flag.
            foreach (var pair in list.each())
            {
                this.Add(new DetailEntityMeta()
                {
                     Group = pair.Key,
                     ItemList = pair.Value
                });
            }
        }
    }

    class DetailEntityMeta : BaseMeta
    {
        public class ItemMeta : BaseMeta
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
        public string Group { get; set; }
        public BaseMetaList<ItemMeta> ItemList { get; set; }
        public bool IsDown { get; set; }
        /// <summary>
        /// Gives "down" while IsDown is true and "up" otherwise. OnDetailNavClick toggles IsDown.
        /// </summary>
        public string Icon
        {
            get { return IsDown ? "down" : "up"; }
        }
    }
}
