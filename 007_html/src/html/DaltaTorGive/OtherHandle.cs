/*
 * Drives the non-product part of a gift. The constructor flattens the plan list into an
 * OtherEntityMeta, and the view reads it through GetViewData. IsWantCard and IsWantMobile tell the
 * caller which customer details the gifts need. UpVirtTicket then attaches ticket instances to the
 * ticket items using the card and phone collected, and GetGiveData converts everything into gift
 * instructions, so when tickets are present UpVirtTicket has to run first.
 */
using ModuBase;
using ModuData;
using ModuHandleTicket;
using ModuHandleCard;
using ModuConfig;
using ModuHandleDisc;
using ModuHandleGive;
using ModuHandleBase;

namespace DaltaTorGive
{
    /// <summary>
    /// 其他赠送
    /// </summary>
    class OtherHandle: IGiveHandleData
    {
        /// <summary>
        /// Connection used to build the TicketOpera in UpVirtTicket.
        /// </summary>
        private ConnectManag m_Connect;
        /// <summary>
        /// 携带赠送项元数据
        /// </summary>
        private OtherEntityMeta m_Entity;

        /// <summary>
        /// 初始化其他赠送
        /// </summary>
        /// <param name="Connect">连接管理</param>
        /// <param name="GiveList">赠送项列表</param>
        public OtherHandle(ConnectManag Connect, GivePlanList GiveList)
        {
            m_Connect = Connect;
            m_Entity = NewEntity(GiveList);
        }

        /// <summary>
        /// 构建赠送项元数据
        /// </summary>
        /// <param name="GiveList">赠送项</param>
        private OtherEntityMeta NewEntity (GivePlanList GiveList)
        {
            // ItemList is created here because the Add methods of OtherEntityMeta append to it
            // without creating it.
            OtherEntityMeta itemList = new OtherEntityMeta();
            itemList.ItemList = new BaseMetaList<OtherEntityMeta.GiveItemMeta>();
            // One plan can add several items of different kinds, always in this order: tickets,
            // benefits, top-up, points, draws.
            foreach (var give in GiveList.each())
            {
                // 可选券
                if (give.TicketRange != null)
                {
                    foreach (var range in give.TicketRange.each())
                    {
                        // Ranges whose ticket type has the Mask code type are skipped and get no
                        // item.
                        if (range.TicketType.CodeType == TicketCodeType.Mask) continue;
                        itemList.AddTicket(give, range);
                    }
                }
                // 可选权益
                if (give.BeneList != null)
                {
                    foreach (var bene in give.BeneList.each())
                    {
                        itemList.AddBene(give, bene);
                    }
                }
                // 生成入账 
                if (give.Income > 0)
                {
                    // Only a positive top-up amount becomes an item, so zero or negative amounts
                    // are left out. The same holds for points below.
                    itemList.AddIncome(give, give.Income);
                }
                // 生成积分
                if (give.Score > 0)
                {
                    itemList.AddScore(give, give.Score);
                }
                // 积累抽奖
                if (give.DrawList != null)
                {
                    foreach (var draw in give.DrawList.each())
                    {
                        itemList.AddDraw(give, draw);
                    }
                }
            }
            return itemList;
        }

        /// <summary>
        /// 读取用于赠送的元数据
        /// </summary>
        /// <returns>赠送项元数据</returns>
        public OtherEntityMeta GetViewData()
        {
            return m_Entity;
        }

        /// <summary>
        /// 是否需要宾客卡
        /// </summary>
        /// <returns>布尔值</returns>
        public bool IsWantCard()
        {
            // A card is needed as soon as any item credits a card (benefit, top-up or points) or
            // is an electronic ticket bound to the customer. The first match ends the scan.
            foreach (var item in m_Entity.ItemList.each())
            {
                if (item.Type == OtherEntityMeta.GiveType.Bene) return true;
                if (item.Type == OtherEntityMeta.GiveType.Income) return true;
                if (item.Type == OtherEntityMeta.GiveType.Score) return true;
                if (item.Type == OtherEntityMeta.GiveType.TicketVirt)
                {
                    // Electronic tickets with other send types do not make a card necessary.
                    if ((item.GiveValue as TicketRangeMeta).TicketType.SendType == TicketSendType.BoundServe) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否需要绑定手机
        /// </summary>
        /// <returns>布尔值</returns>
        public bool IsWantMobile()
        {
            foreach (var item in m_Entity.ItemList.each())
            {
                if (item.Type == OtherEntityMeta.GiveType.TicketVirt)
                {
                    // Only electronic tickets sent by phone require a mobile number. Physical
                    // tickets and other send types never do.
                    if ((item.GiveValue as TicketRangeMeta).TicketType.SendType == TicketSendType.Phone) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 读取虚券绑定状态
        /// </summary>
        /// <param name="TicketType">券种</param>
        /// <param name="CardInfo">宾客卡信息</param>
        /// <param name="Mobile">手机号码</param>
        /// <returns>虚券发送信息</returns>
        VirtSendMeta GetVirtSend(TicketTypeMeta TicketType, CardInfoMeta CardInfo, string Mobile)
        {
            // Maps the ticket type's send rule to how the new instance is delivered. A send type
            // not listed here leaves the VirtSendMeta as constructed.
            VirtSendMeta virtSend = new VirtSendMeta();
            if (TicketType.SendType == TicketSendType.BoundServe) // 绑定宾客
            {
                virtSend.SendType = VirtSendType.SendCard;
                // Reads CardInfo.CardNo directly, so a customer-bound type relies on a card being
                // supplied, which IsWantCard reports to the caller.
                virtSend.CardNo = CardInfo.CardNo;
            } 
            else if (TicketType.SendType == TicketSendType.Phone) // 指定手机
            {
                virtSend.SendType = VirtSendType.SendMobi;
                virtSend.Mobile = Mobile;
            }
            else if (TicketType.SendType == TicketSendType.To3rd)
            {
                virtSend.SendType = VirtSendType.NoSend;
            }
            else if (TicketType.SendType == TicketSendType.FirstSend) // 核销即绑
            {
                virtSend.SendType = VirtSendType.InitSend;
            }
            else if (TicketType.SendType == TicketSendType.RecDevice) // 机台领取
            {
                virtSend.SendType = VirtSendType.RecDevice;
            }
            else if (TicketType.SendType == TicketSendType.BindSend) // 核销绑定
            {
                // Unlike the customer-bound case, this rule accepts a missing card and then
                // delivers nothing.
                if (CardInfo == null)
                {
                    virtSend.SendType = VirtSendType.NoSend;
                }
                else
                {
                    virtSend.SendType = VirtSendType.SendCard;
                    virtSend.CardNo = CardInfo.CardNo;
                }
            }
            return virtSend;
        }

        /// <summary>
        /// 构建实际赠送优惠券
        /// </summary>
        /// <param name="CardInfo">宾客卡信息</param>
        /// <param name="Mobile">手机号码</param>
        public void UpVirtTicket(CardInfoMeta CardInfo, string Mobile)
        {
            // One TicketOpera serves the whole pass over the items.
            TicketOpera ticketOpera = new TicketOpera(m_Connect);
            // 生成券实例
            foreach (var item in m_Entity.ItemList.each())
            {
                if (item.Type == OtherEntityMeta.GiveType.Ticket)
                {
                    // Physical tickets take Num existing instances of the range's type from the
                    // ticket store.
                    var range = item.GiveValue as TicketRangeMeta;
                    // 取券使用的券实例
                    item.Ticket = ticketOpera.GetTicketList(range.TypeNo, range.Num);
                }
                else if (item.Type == OtherEntityMeta.GiveType.TicketVirt)
                {
                    // Electronic tickets get new instances built from the range, with delivery
                    // worked out by GetVirtSend. Items of other kinds are not touched.
                    var range = item.GiveValue as TicketRangeMeta;
                    // 构建新的券实例
                    item.Ticket = TicketVirtOrder.NewVirtTicket(GetVirtSend(range.TicketType, CardInfo, Mobile), range);
                }
            }
        }

        /// <summary>
        /// 验证可选项是否已经选择
        /// </summary>
        /// <param name="Err">错误信息（出参）</param>
        /// <returns>布尔值</returns>
        bool IGiveHandleData.VerifSelect(out string Err)
        {
            // Every item here is fixed by the plan, so there is no choice to check: the result is
            // always true with an empty error.
            Err = "";
            return true;
        }

        /// <summary>
        /// 读取赠送项
        /// </summary>
        /// <param name="CardInfo">宾客卡信息</param>
        /// <returns>赠送项</returns>
        GiveInfoList IGiveHandleData.GetGiveData(CardInfoMeta CardInfo)
        {
            // The card is passed straight through so top-ups, points and benefits can be credited
            // to it.
            return m_Entity.GetGiveList(CardInfo);
        }
    }
}
