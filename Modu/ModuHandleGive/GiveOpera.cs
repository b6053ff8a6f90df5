/*
 * Builds one GoodsMeta gift line for each kind of gift and sets ItemType so that GiveOrder can
 * check each kind. Card-based gifts take the card number as ItemNo. With no card, ItemNo is an
 * empty string, which GiveOrder then rejects.
 */
using ModuHandleBase;
using ModuHandleCard;
using ModuHandleDisc;
using ModuHandleTicket;

namespace ModuHandleGive
{
    // 赠送物品
    public static class GiveOpera
    {
        public static GoodsMeta GetGoodsProd(ProdMeta Prod, double Qty, string DepotNo)
        {
            // ItemSum is price times quantity, unrounded; for example, price 12.5 and Qty 2 give
            // 25.
            return new GoodsMeta() { ItemNo = Prod.ProdNo, ItemName = Prod.ProdName, ItemCnt = Qty, ItemPrice = Prod.Price, ItemSum = Prod.Price * Qty, ItemType = GoodsType.Prod, DepotNo = DepotNo };
        }

        public static GoodsMeta GetGoodsTicket(TicketInfoMeta Ticket, int Num)
        {
            // A ticket line is valued at TakeMoney per ticket, so Num 3 on a ticket worth 10 gives
            // 30.
            return new GoodsMeta() { ItemNo = Ticket.TicketNo, ItemName = Ticket.TicketName, ItemCnt = Num, ItemPrice = Ticket.TakeMoney, ItemSum = Ticket.TakeMoney * Num, ItemType = GoodsType.Ticket };
        }

        public static GoodsMeta GetGoodsIncome(CardInfoMeta Card, double Income)
        {
            return new GoodsMeta() { ItemNo = Card == null ? "" : Card.CardNo, ItemName = "充值", ItemCnt = 1, ItemPrice = Income, ItemSum = Income, ItemType = GoodsType.Income };
        }

        public static GoodsMeta GetGoodsScore(CardInfoMeta Card, double Score)
        {
            // Score, benefit and draw lines set no ItemPrice or ItemSum; for score, the point
            // count goes into ItemCnt.
            return new GoodsMeta() { ItemNo = Card == null ? "" : Card.CardNo, ItemName = "积分", ItemCnt = Score, ItemType = GoodsType.Score };
        }

        public static GoodsMeta GetGoodsBene(CardInfoMeta Card, BeneTypeInfoMeta Bene)
        {
            return new GoodsMeta() { ItemNo = Card == null ? "" : Card.CardNo, ItemName = Bene.BeneName, ItemCnt = 1, ItemType = GoodsType.Bene };
        }

        public static GoodsMeta GetGoodsDraw(DrawPlanMeta Draw, int CumulNum)
        {
            return new GoodsMeta() { ItemNo = Draw.DrawNo, ItemName = Draw.DrawName, ItemCnt = CumulNum, ItemType = GoodsType.Draw };
        }
    }
}
