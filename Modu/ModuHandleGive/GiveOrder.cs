/*
 * Checks each gift line of one plan against the database before a gift order is saved, and stops
 * at the first failure with its message in Err. Products must be on sale and have a depot, tickets
 * must not be issued yet, and card gifts need a card number.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleGive
{
    // 赠送单的校验：商品在售且有出货仓，券未发放，充值与积分须有会员卡
    public class GiveOrder
    {
        private BaseDB m_DB;

        public GiveOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public bool VerifOrder(ExchTypeEnum Type, string ShopNo, GiveInfoMeta GiveInfo, out string Err)
        {
            Err = "";
            foreach (GoodsMeta Item in GiveInfo.GiveList.each())
            {
                if (Item.ItemType == GoodsType.Prod)
                {
                    smap Prod = m_DB.GetSqlTable("Dict_ProdInfo", "State", new DBWhere("ProdNo", Item.ItemNo), null).GetTop();
                    // Only the State column is read; a missing product counts as stopped, and the
                    // depot check runs only for products still on sale.
                    if (Prod == null || Prod["State"] != "1") Err = "赠品 " + Item.ItemName + " 已停售！";
                    else if (Item.DepotNo == "") Err = "门店没有出货仓库！";
                }
                else if (Item.ItemType == GoodsType.Ticket)
                {
                    smap Ticket = m_DB.GetSqlTable("Ticket_Info", "State", new DBWhere("TicketNo", Item.ItemNo), null).GetTop();
                    // A ticket with no Ticket_Info row passes; only an existing ticket whose State
                    // is not "0" fails.
                    if (Ticket != null && Ticket["State"] != "0") Err = "券 " + Item.ItemNo + " 已发放！";
                }
                else if ((Item.ItemType == GoodsType.Income || Item.ItemType == GoodsType.Score || Item.ItemType == GoodsType.Bene) && Item.ItemNo == "")
                {
                    // An empty ItemNo is what GiveOpera writes when no card was given.
                    Err = GiveInfo.PrefName + "：赠送" + Item.ItemName + "须有会员卡！";
                }
                if (Err != "") return false;
            }
            return true;
        }
    }
}
