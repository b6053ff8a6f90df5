/*
 * Holds the ticket-entry state for the ticket tab: one item per ticket-type range in the plans,
 * each waiting for a ticket number. VerifAdd checks a number before AddTicket stores its looked-up
 * info on the item; DelTicket clears it, and VerifSelect on confirm requires every item to be
 * filled.
 */
using ModuBase;
using ModuData;
using ModuConfig;
using ModuHandleBase;
using ModuHandleTicket;
using ModuHandleGive;
using ModuHandleCard;
namespace DaltaTorGive
{
    class TicketHandle : IGiveHandleData
    {
        ConnectManag m_Connect;
        TicketEntityMeta m_Entity;
        TicketOpera m_TicketOpera;
        TicketVerif m_TicketVerif;

        public TicketHandle(ConnectManag Connect, GivePlanList GiveList)
        {
            m_Connect = Connect;
            m_Entity = NewEntity(GiveList);
            m_TicketOpera = new TicketOpera(Connect);
            m_TicketVerif = new TicketVerif(Connect);
        }
        /// <summary>
        /// Plans with no TicketRange are skipped, and only ranges whose type code equals the ticket
        /// code become items, one per range.
        /// </summary>
        TicketEntityMeta NewEntity(GivePlanList GiveList)
        {
            TicketEntityMeta ret = new TicketEntityMeta();
            ret.ItemList = new BaseMetaList<TicketEntityMeta.TicketItemMeta>();

            foreach (GivePlanMeta giveinfo in GiveList.each())
            {
                if (giveinfo.TicketRange == null) continue;
                foreach (TicketRangeMeta info in giveinfo.TicketRange.each())
                {
                    if (info.TicketType.CodeType != TicketTypeEnum.Ticket.CodeType) continue;
                    ret.AddItem(giveinfo, info);
                }
            }
            return ret;
        }  

        public TicketEntityMeta GetViewData()
        {
            return m_Entity;
        }

        /// <summary>
        /// Fails on the first item without a ticket and names its type in the error; an empty item
        /// list passes.
        /// </summary>
        bool IGiveHandleData.VerifSelect(out string Err)
        {
            Err = "";
            foreach (TicketEntityMeta.TicketItemMeta metaitem in m_Entity.ItemList.each())
            {
                if (metaitem.TicketInfo == null)
                {
                    Err = metaitem.TypeName + ",请录入券编号";
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// The card is not used; the give data comes entirely from the entity.
        /// </summary>
        GiveInfoList IGiveHandleData.GetGiveData(CardInfoMeta CardInfo)
        {
            return m_Entity.GetGiveList();
        }

        /// <summary>
        /// Checks in order: the item exists, the number is not already entered, the ticket exists,
        /// its type matches the item's range, and the shop-level give check passes. Any failure
        /// sets Err and returns false.
        /// </summary>
        public bool VerifAdd(string SID, string TicketNo, out string Err)
        {
            TicketEntityMeta.TicketItemMeta metaitem = m_Entity.FindItem(SID);
            if (metaitem == null)
            {
                Err = "查找不到券赠送信息！";
                return false;
            }
            // Err is reset only after the item lookup, since the earlier failure path sets its own
            // message.
            Err = "";
            if (m_Entity.IsExistTicket(TicketNo))
            {
                Err = "添加失败,不能重复添加！";
                return false;
            }

            TicketInfoMeta info = m_TicketOpera.GetTicketInfo(TicketNo);
            if (info == null)
            {
                Err = "券编号" + TicketNo + "不存在！";
                return false;
            }
            if (metaitem.TicketRange.TypeNo != info.TicketType)
            {
                Err = "券类型错误,只能添加 " + metaitem.TicketRange.TypeName + " ！";
                return false;
            }
            if (!m_TicketVerif.VerifTicketGive(info, Config.ShopNo, out Err)) return false;
            return true;
        }
        public void AddTicket(string SID, string TicketNo)
        {
            TicketEntityMeta.TicketItemMeta metaitem = m_Entity.FindItem(SID);
            if (metaitem == null) return;
            // Looks the ticket up again instead of reusing what VerifAdd found; a null result
            // leaves the item empty, so VerifSelect will reject it.
            metaitem.TicketInfo = m_TicketOpera.GetTicketInfo(TicketNo);
        }
        public void DelTicket(string SID)
        {
            TicketEntityMeta.TicketItemMeta metaitem = m_Entity.FindItem(SID);
            if (metaitem == null) return;
            metaitem.TicketInfo = null;
        }
    }
}
