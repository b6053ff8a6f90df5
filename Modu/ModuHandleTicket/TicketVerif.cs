/*
 * Checks whether a ticket may be paid with, whether the purchase meets its minimum spend, and
 * whether it may be given away. Each check writes the first failed rule's message to Err and
 * returns true only when Err stays empty.
 */
using ModuBase;
using ModuData;
using ModuHandleBuy;

namespace ModuHandleTicket
{
    // 券的使用与赠送规则
    public class TicketVerif
    {
        public TicketVerif(ConnectManag Connect)
        {
        }

        // 支付：已发放、未使用、未过期、门店可用
        public bool VerifTicketPay(TicketInfoMeta TicketInfo, string ShopNo, out string Err)
        {
            Err = "";
            if (TicketInfo.State == 0) Err = "券 " + TicketInfo.TicketNo + " 未发放！";
            else if (TicketInfo.State == 2) Err = "券 " + TicketInfo.TicketNo + " 已使用！";
            else if (TicketInfo.ValidTime != "" && string.CompareOrdinal(TicketInfo.ValidTime.Substring(0, 10), sys.GetDay()) < 0) Err = "券 " + TicketInfo.TicketNo + " 已过期！";
            else if (TicketInfo.PayShop != "" && !sys.separ(TicketInfo.PayShop, ',').find(ShopNo)) Err = "券 " + TicketInfo.TicketNo + " 不能在本店使用！";
            return Err == "";
        }

        // 商品金额须达到起用金额
        public bool VerifTicketProd(TicketInfoMeta TicketInfo, ProdBuyList ProdList, out string Err)
        {
            Err = "";
            // ItemSum is totaled over every bought item; e.g. LeastAmt 50 with items of 30 and 15
            // fails, while LeastAmt 0 skips the check.
            if (TicketInfo.LeastAmt > 0 && ProdList.GetSum(s => s.ItemSum) < TicketInfo.LeastAmt) Err = "券 " + TicketInfo.TicketNo + " 未满足起用金额 " + TicketInfo.LeastAmt.ToStr();
            return Err == "";
        }

        // 赠送：只能送未发放的券
        public bool VerifTicketGive(TicketInfoMeta TicketInfo, string ShopNo, out string Err)
        {
            Err = TicketInfo.State == 0 ? "" : "券 " + TicketInfo.TicketNo + " 已发放，不能赠送！";
            return Err == "";
        }
    }
}
