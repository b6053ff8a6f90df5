/*
 * Turns a chosen top-up plan into gift choices, checks the plan at save time, and saves the
 * top-up. VerifSave runs before SaveIncome. SaveIncome first settles code payments under a fresh
 * SID, then queues the order, payment, balance, benefit and gift writes in one DBSql and runs them
 * together.
 */
using System;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleGive;
using ModuHandleTicket;

namespace ModuHandleCard
{
    // 充值单：Card_IncomeOrder 及付款 Card_IncomePay、赠品 Card_IncomeGive；卡加余额（含赠送金额）与赠送积分，
    // 赠送的权益到 DonateMonth 个月后（0 为一年），赠送的券绑到卡上
    public class CardIncomeOrder
    {
        private BaseDB m_DB;
        private ProdOpera m_ProdOpera;

        public CardIncomeOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ProdOpera = new ProdOpera(Connect);
        }

        // 可选的赠品：DonateProd 中选一件，DonateTicket 每类一张
        public GivePlanMeta GetIncomeGive(string ShopNo, CardIncomeMeta Income)
        {
            GivePlanMeta Plan = new GivePlanMeta() { PrefNo = Income.IncomeNo, PrefName = Income.IncomeName };
            if (!sys.IsNullOrEmpty(Income.DonateProd))
            {
                // Num 1 means one product is picked from this range.
                ProdRangeMeta Range = new ProdRangeMeta() { RangeNo = "1", Num = 1, ProdList = new ProdList() };
                foreach (string ProdNo in sys.separ(Income.DonateProd, ',').each())
                {
                    ProdMeta Prod = m_ProdOpera.FindProdInfo(ProdNo);
                    // Product numbers with no product info are skipped.
                    if (Prod != null) Range.ProdList.Add(Prod);
                }
                Plan.ProdRange = new BaseMetaList<ProdRangeMeta>() { Range };
            }
            // With no donated tickets, TicketRange stays null.
            if (sys.IsNullOrEmpty(Income.DonateTicket)) return Plan;
            // One range is added per ticket type found, ordered by TypeNo; numbers missing from
            // Ticket_TypeInfo are dropped.
            foreach (smap Row in m_DB.GetSqlTable("Ticket_TypeInfo", new DBWhere("TypeNo", sys.separ(Income.DonateTicket, ',')), "TypeNo").each())
            {
                if (Plan.TicketRange == null) Plan.TicketRange = new BaseMetaList<TicketRangeMeta>();
                TicketTypeMeta Type = new TicketTypeMeta();
                Type.SetValue(Row);
                Plan.TicketRange.Add(new TicketRangeMeta() { TicketType = Type, TypeNo = Type.TypeNo, TypeName = Type.TypeName, Num = 1 });
            }
            return Plan;
        }

        // 方案（自定义金额的 IncomeNo 为空或 *）须在用，且不限卡种或与卡同种
        public bool VerifSave(CardIncomeMeta Income, string CardNo, out string Err)
        {
            Err = "";
            // Custom amounts have no stored plan, so they pass without a lookup.
            if (Income.IncomeNo == "" || Income.IncomeNo == "*") return true;
            smap Info = m_DB.GetSqlTable("Card_IncomeInfo", new DBWhere("IncomeNo", Income.IncomeNo)).GetTop();
            smap Card = m_DB.GetSqlTable("Card_Info", "CardType", new DBWhere("CardNo", CardNo), null).GetTop();
            // A missing or stopped plan is reported first; otherwise a typed plan needs the card's
            // type to match, and a missing card fails that check.
            if (Info == null || Info["State"] != "1") Err = "充值方案" + Income.IncomeName + "已停用！";
            else if (Info["CardType"] != "" && (Card == null || Card["CardType"] != Info["CardType"])) Err = "该卡不能用充值方案" + Income.IncomeName + "！";
            return Err == "";
        }

        public bool SaveIncome(string ShopNo, CardIncomeInfoMeta Info)
        {
            CardIncomeMeta Income = Info.IncomeInfo;
            string CardNo = Info.CardInfo.CardNo;
            // One SID ties together the order, its payments and its gifts, and it is passed to the
            // code payments.
            string SID = sys.GetSID("CZ");
            if (!Info.PayList.RunCodePay(SID)) return false;     //扫码、第三方支付没付成不存
            DBSql Sql = new DBSql();
            // A custom "*" plan is stored with an empty IncomeNo.
            Sql.AddInsert("Card_IncomeOrder", new smap("IncomeSID", SID, "CardNo", CardNo, "ShopNo", ShopNo, "IncomeNo", Income.IncomeNo == "*" ? "" : Income.IncomeNo, "IncomeName", Income.IncomeName,
                "IncomeAmt", Income.IncomeAmt.ToStr(), "DonateAmt", Income.DonateAmt.ToStr(), "DonateScore", Income.DonateScore.ToStr(), "UserNo", Config.UserNo, "ShiftSID", Config.ShiftSID, "OptTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            foreach (var Pay in Info.PayList.each())
            {
                Sql.AddInsert("Card_IncomePay", new smap("IncomeSID", SID, "PayNo", Pay.PayNo, "PayName", Pay.PayName, "PayAmt", Pay.PayAmt.ToStr(), "PayInfo", Pay.PayInfo));
            }
            // Example: IncomeAmt 500 and DonateAmt 50 add 550 to Balance.
            Sql.Add("UPDATE Card_Info SET Balance = Balance + @Amt, Score = Score + @Score WHERE CardNo = @CardNo", new smap("Amt", (Income.IncomeAmt + Income.DonateAmt).ToStr(), "Score", Income.DonateScore.ToStr(), "CardNo", CardNo));
            // Example: DonateMonth 3 gives today plus three months, and 0 gives today plus twelve.
            string ValidTime = DateTime.Today.AddMonths(Income.DonateMonth > 0 ? Income.DonateMonth : 12).ToString("yyyy-MM-dd");
            foreach (string BeneNo in sys.separ(Income.DonateBene, ',').each())
            {
                // REPLACE overwrites a row that collides on a unique key, so where such a key
                // exists a benefit already on the card gets the new date instead of a second row.
                Sql.Add("REPLACE INTO Card_Bene (CardNo, BeneNo, ValidTime) VALUES (@CardNo, @BeneNo, @ValidTime)", new smap("CardNo", CardNo, "BeneNo", BeneNo, "ValidTime", ValidTime));
            }
            // Gifts are optional; with no GiveList only the order, payments, balance and benefits
            // are written.
            if (Info.GiveList != null)
            {
                foreach (GiveInfoMeta Give in Info.GiveList.each())
                {
                    foreach (GoodsMeta Goods in Give.GiveList.each())
                    {
                        Sql.AddInsert("Card_IncomeGive", new smap("IncomeSID", SID, "PrefNo", Give.PrefNo, "ItemType", sys._i(Goods.ItemType), "ItemNo", Goods.ItemNo, "ItemName", Goods.ItemName, "ItemCnt", Goods.ItemCnt.ToStr()));
                        // Gifted tickets are set to State 1 and bound to the card.
                        if (Goods.ItemType == GoodsType.Ticket) Sql.AddUp("Ticket_Info", new smap("State", "1", "CardNo", CardNo), new DBWhere("TicketNo", Goods.ItemNo));
                    }
                }
            }
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
