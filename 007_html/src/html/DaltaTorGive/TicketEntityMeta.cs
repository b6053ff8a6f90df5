/*
 * Holds the ticket slots a guest fills in for gift plans. AddItem creates one slot per ticket in a
 * range, each with its own SID, and a ticket instance is later attached to a slot's TicketInfo.
 * CheckCount and IsExistTicket report how many slots are filled and whether a ticket number is
 * already used, and GetGiveList turns every slot into one gift instruction with its plan. Each
 * slot also copies its ticket type's data, which the display properties format by discount type.
 */
using ModuBase;
using ModuHandleTicket;
using ModuHandleGive;
using System.Linq;

namespace DaltaTorGive
{
    /// <summary>
    /// 券实体元数据
    /// </summary>
    class TicketEntityMeta : BaseMeta
    {
        /// <summary>
        /// 可选项
        /// </summary>
        public BaseMetaList<TicketItemMeta> ItemList { get; set; }
        /// <summary>
        /// 可选项数量
        /// </summary>
        public double TicketCount
        {
            get 
            { 
                // Counts slots, not ticket types, so a range of 3 contributes 3.
                return ItemList != null ? ItemList.size() : 0; 
            } 
        }
        /// <summary>
        /// 已选可选项数量
        /// </summary>
        public double CheckCount
        {
            get 
            { 
                // A slot counts as picked once its TicketNo is neither null nor empty.
                return ItemList != null ? ItemList.GetCount(s => !sys.IsNullOrEmpty(s.TicketNo)) : 0;
            }
        }
        /// <summary>
        /// 追加可选项
        /// </summary>
        /// <param name="Plan">赠送项</param>
        /// <param name="Range">券种范围</param>
        public void AddItem(GivePlanMeta Plan, TicketRangeMeta Range)
        {
            // Adds Range.Num separate slots, so Num 3 gives three slots. ItemList must already be
            // assigned.
            for (int i = 0; i < Range.Num; i++)
            {
                ItemList.Add(new TicketItemMeta(Plan, Range));
            }
        }

        /// <summary>
        /// 读取可选项
        /// </summary>
        /// <param name="SID">可选项SID</param>
        /// <returns>可选项</returns>
        public TicketItemMeta FindItem(string SID)
        {
           // Finds a slot by the SID given at creation, which tells apart slots that share a
           // ticket type.
           return ItemList.FindItem(s => s.SID == SID);
        }
        /// <summary>
        /// 验证券编号是否为选项
        /// </summary>
        /// <param name="TicketNo">券编码</param>
        /// <returns>布尔值</returns>
        public bool IsExistTicket(string TicketNo)
        {
            // True when any slot already holds this ticket number.
            return ItemList.Where(s => s.TicketNo == TicketNo).size() > 0;
        }

        /// <summary>
        /// 转换为赠送项列表
        /// </summary>
        /// <returns>赠送项列表</returns>
        public GiveInfoList GetGiveList()
        {
            GiveInfoList giveInfo = new GiveInfoList();
            // Each slot becomes its own GiveInfoMeta with a single goods entry of quantity 1,
            // built from its attached ticket. Three slots from one plan therefore yield three
            // entries with that plan.
            foreach (var item in ItemList.each())
            {
                var goods = GiveOpera.GetGoodsTicket(item.TicketInfo, 1);
                giveInfo.Add(new GiveInfoMeta(item.GivePlan, new ModuHandleBase.GoodsList() { goods }));
            }
            return giveInfo;
        }

        /// <summary>
        /// 券种可选项元数据
        /// </summary>
        public class TicketItemMeta : TicketTypeMeta
        {
            /// <summary>
            /// SID
            /// </summary>
            public string SID { get; set; }
            /// <summary>
            /// 券种范围
            /// </summary>
            public TicketRangeMeta TicketRange;
            /// <summary>
            /// 券编号
            /// </summary>
            public string TicketNo { 
                // Read through TicketInfo, so the number stays null until a ticket is attached.
                get { return TicketInfo == null ? null : TicketInfo.TicketNo; }
            }
            /// <summary>
            /// 使用券种信息
            /// </summary>
            public TicketInfoMeta TicketInfo;
            /// <summary>
            /// 折扣值
            /// </summary>
            public string DiscValue
            {
                get
                {
                    // Cash tickets show the amount and percent tickets show TakeDisc divided by
                    // 10, so 85 gives 8.5 with the 折 suffix. Single-item tickets show a fixed
                    // label, and other types show nothing.
                    if (DiscType == TicketDiscType.CashD)
                        return TakeMoney.ToStr();
                    else if (DiscType == TicketDiscType.Percent)
                        return (TakeDisc / 10.0).ToStr();
                    else if (DiscType == TicketDiscType.Single)
                        return "单品";
                    else
                        return "";
                }
            }
            /// <summary>
            /// 折扣后缀
            /// </summary>
            public string DiscSuffix
            {
                get
                {
                    // The suffix follows the same split as DiscValue; only cash and percent
                    // tickets get one.
                    if (DiscType == TicketDiscType.CashD)
                        return "元";
                    else if (DiscType == TicketDiscType.Percent)
                        return "折";
                    else if (DiscType == TicketDiscType.Single)
                        return "";
                    else
                        return "";
                }
            }
            /// <summary>
            /// 折扣类型名称
            /// </summary>
            public string DiscName
            {
                get
                {
                    // Display name by discount type, empty for any type not listed.
                    if (DiscType == TicketDiscType.CashD)
                        return "现金劵";
                    else if (DiscType == TicketDiscType.Percent)
                        return "折扣劵";
                    else if (DiscType == TicketDiscType.Single)
                        return "提货券";
                    else
                        return "";
                }
            }
            /// <summary>
            /// 折扣类型CSS
            /// </summary>
            public string DiscCss
            {
                get
                {
                    // CSS class by discount type; only cash and percent tickets get one.
                    if (DiscType == TicketDiscType.CashD)
                        return "bwarning";
                    else if (DiscType == TicketDiscType.Percent)
                        return "binfo";
                    else if (DiscType == TicketDiscType.Single)
                        return "";
                    else
                        return "";
                }
            }
            /// <summary>
            /// 是否已经设置
            /// </summary>
            public bool IsActive { get { return TicketInfo == null ? false : true; } }
            /// <summary>
            /// 赠送项
            /// </summary>
            public GivePlanMeta GivePlan = null;

            /// <summary>
            /// 初始化可选项
            /// </summary>
            public TicketItemMeta()
            {
            }

            /// <summary>
            /// 初始化可选项
            /// </summary>
            /// <param name="Plan">赠送项</param>
            /// <param name="Range">券种范围</param>
            public TicketItemMeta(GivePlanMeta Plan, TicketRangeMeta Range)
            {
                GivePlan = Plan;
                // Copies the ticket type's values into the inherited TicketTypeMeta fields, so
                // DiscType, TakeMoney and TakeDisc above come from the range's ticket type.
                SetValue(Range.TicketType.GetValue());
                TicketRange = Range;
                // A fresh SID per slot keeps slots of the same range apart.
                SID = sys.GetSID();
            }
        }
    }
}
