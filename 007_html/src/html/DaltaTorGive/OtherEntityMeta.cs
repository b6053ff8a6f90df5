/*
 * Collects the non-product gifts of the plans as a flat list of display items, one per gift. These
 * gifts are tickets, benefits, top-ups, points and draws, and each item keeps its plan and raw
 * value. The Add methods set the kind and the texts the view shows, and GetGiveList later turns
 * each item back into goods by casting GiveValue according to Type. For ticket kinds the goods
 * come from the Ticket instance list, which must be filled before GetGiveList runs. ItemList must
 * be assigned before any Add method is called.
 */
using ModuBase;
using ModuHandleCard;
using ModuHandleTicket;
using ModuHandleDisc;
using static DaltaTorGive.OtherEntityMeta;
using ModuHandleGive;
using ModuHandleBase;

namespace DaltaTorGive
{
    /// <summary>
    /// 其他实体元数据
    /// </summary>
    class OtherEntityMeta : BaseMeta
    {
        /// <summary>
        /// 赠送项列表
        /// </summary>
        public BaseMetaList<GiveItemMeta> ItemList { get; set; }

        /// <summary>
        /// 赠送项类型
        /// </summary>
        public enum GiveType
        {
            /// <summary>
            /// 电子券
            /// </summary>
            TicketVirt,
            /// <summary>
            /// 实物券
            /// </summary>
            Ticket,
            /// <summary>
            /// 入账
            /// </summary>
            Income,
            /// <summary>
            /// 积分
            /// </summary>
            Score,
            /// <summary>
            /// 权益
            /// </summary>
            Bene,
            /// <summary>
            /// 抽奖
            /// </summary>
            Draw
        }

        /// <summary>
        /// 赠送项
        /// </summary>
        public class GiveItemMeta : BaseMeta
        {
            /// <summary>
            /// 赠品信息
            /// </summary>
            public GivePlanMeta GivePlan;
            /// <summary>
            /// 赠送项值
            /// </summary>
            public object GiveValue;
            /// <summary>
            /// 送券实例列表
            /// </summary>
            public TicketInfoList Ticket;
            /// <summary>
            /// 类型
            /// </summary>
            public GiveType Type { get; set; }
            /// <summary>
            /// 图标
            /// </summary>
            public string Icon { get { return Type.ToString(); } }
            /// <summary>
            /// 名称
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// 标题
            /// </summary>
            public string Title { get; set; }
            /// <summary>
            /// 提示
            /// </summary>
            public string Hint { get; set; }

            /// <summary>
            /// 初始化赠送项
            /// </summary>
            public GiveItemMeta()
            {
            }

            /// <summary>
            /// 初始化赠送项
            /// </summary>
            /// <param name="Plan">赠品信息</param>
            /// <param name="Value">赠送项值</param>
            public GiveItemMeta(GivePlanMeta Plan, object Value)
            {
                // The runtime type of GiveValue must match Type, because GetGiveList casts it back
                // on that basis. Both ticket kinds hold a TicketRangeMeta, Bene holds a
                // BeneTypeInfoMeta, Draw holds a DrawPlanMeta, and Income and Score hold a boxed
                // double.
                GivePlan = Plan;
                GiveValue = Value;
            }
        }

        /// <summary>
        /// 追加券
        /// </summary>
        /// <param name="Plan">赠品信息</param>
        /// <param name="Ticket">送券范围</param>
        public void AddTicket(GivePlanMeta Plan, TicketRangeMeta Ticket)
        {
            // 构建元数据
            GiveItemMeta meta = new GiveItemMeta(Plan, Ticket);
            // Ticket types with the virtual code type are shown as electronic tickets. Every other
            // code type falls to the physical ticket kind.
            if (Ticket.TicketType.CodeType == TicketCodeType.Virt)
            {
                meta.Type = GiveType.TicketVirt;
                meta.Name = "电子券";
            } else
            {
                meta.Type = GiveType.Ticket;
                meta.Name = "券";
            }
            // Title shows the ticket type name and Hint shows the count with the 张 unit. For
            // example, a range of 3 gives "3张".
            meta.Title = Ticket.TypeName;
            meta.Hint = Ticket.Num.ToString() + "张";
            ItemList.Add(meta);
        }

        /// <summary>
        /// 追加权益
        /// </summary>
        /// <param name="Plan">赠品信息</param>
        /// <param name="Bene">权益类型</param>
        public void AddBene(GivePlanMeta Plan, BeneTypeInfoMeta Bene)
        {
            // 构建元数据
            GiveItemMeta meta = new GiveItemMeta(Plan, Bene);
            meta.Type = GiveType.Bene;
            meta.Name = "权益";
            // Benefits carry no Hint; only the benefit name is shown.
            meta.Title = Bene.BeneName;
            ItemList.Add(meta);
        }

        /// <summary>
        /// 追加入账
        /// </summary>
        /// <param name="Plan">赠品信息</param>
        /// <param name="Income">入账</param>
        public void AddIncome(GivePlanMeta Plan, double Income)
        {
            // 构建元数据
            GiveItemMeta meta = new GiveItemMeta(Plan, Income);
            meta.Type = GiveType.Income;
            meta.Name = "充值";
            // Shown as a yuan amount. For example, 50 gives a Title of "￥ " followed by 50 as
            // formatted by ToStr.
            meta.Title = "￥ " + Income.ToStr();
            meta.Hint = "元";
            ItemList.Add(meta);
        }

        /// <summary>
        /// 追加积分
        /// </summary>
        /// <param name="Plan">赠品信息</param>
        /// <param name="Score">积分</param>
        public void AddScore(GivePlanMeta Plan, double Score)
        {
            // 构建元数据
            GiveItemMeta meta = new GiveItemMeta(Plan, Score);
            meta.Type = GiveType.Score;
            meta.Name = "积分";
            // Points show the raw amount as Title, with the points unit as Hint.
            meta.Title = Score.ToStr();
            meta.Hint = "积分";
            ItemList.Add(meta);
        }

        /// <summary>
        /// 追加抽奖
        /// </summary>
        /// <param name="Plan">赠品信息</param>
        /// <param name="Draw">抽奖类型</param>
        public void AddDraw(GivePlanMeta Plan, DrawPlanMeta Draw)
        {
            // 构建元数据
            GiveItemMeta meta = new GiveItemMeta(Plan, Draw);
            meta.Type = GiveType.Draw;
            meta.Name = "抽奖";
            // Draws show only the draw plan name and carry no Hint.
            meta.Title = Draw.DrawName;
            ItemList.Add(meta);
        }

        /// <summary>
        /// 转换为赠送项列表
        /// </summary>
        /// <param name="CardInfo">宾客卡信息</param>
        /// <returns>赠送项列表</returns>
        public GiveInfoList GetGiveList(CardInfoMeta CardInfo)
        {
            // Produces one GiveInfoMeta per item in list order. A plan that gave both a top-up and
            // points therefore yields two entries carrying the same plan.
            GiveInfoList giveInfo = new GiveInfoList();
            foreach (var item in ItemList.each())
            {
                var goods = new GoodsList();
                // 构建需要赠送的商品
                if (item.Type == GiveType.Income)
                {
                    // Income and Score unbox GiveValue as double, which matches the double passed
                    // to AddIncome and AddScore. Both are credited against the given card.
                    goods.Add(GiveOpera.GetGoodsIncome(CardInfo, (double)item.GiveValue));
                } else if (item.Type == GiveType.Score)
                {
                    goods.Add(GiveOpera.GetGoodsScore(CardInfo, (double)item.GiveValue));
                } else if (item.Type == GiveType.Bene)
                {
                    goods.Add(GiveOpera.GetGoodsBene(CardInfo, (BeneTypeInfoMeta)item.GiveValue));
                } else if (item.Type == GiveType.Draw)
                {
                    // Draw goods also take the plan's CumulNum along with the draw plan.
                    goods.Add(GiveOpera.GetGoodsDraw((DrawPlanMeta)item.GiveValue, item.GivePlan.CumulNum));
                } else if (item.Type == GiveType.Ticket || item.Type == GiveType.TicketVirt)
                {
                    // Ticket kinds add one goods entry of quantity 1 per instance in item.Ticket,
                    // so those instances must already be attached. For example, three attached
                    // instances yield three entries.
                    foreach (var ticket in item.Ticket.each())
                    {
                        goods.Add(GiveOpera.GetGoodsTicket(ticket, 1));
                    }
                }
                // 构建项赠送指令
                giveInfo.Add(new GiveInfoMeta(item.GivePlan, goods));
            }
            return giveInfo;
        }
    }
}
