/*
 * Computes a shop's remaining cake-making capacity for each half hour of one day. The shop's
 * Cake_CapaPlan row gives a fixed MakeNum per slot, and each live pre-order due in that slot uses
 * one. GetSurpMake loads the plan through GetPlanInfo, then that day's orders, then subtracts slot
 * by slot.
 */
using ModuBase;
using ModuData;
using ModuHandleBuy;

namespace ModuHandleCake
{
    // 制作产能：Cake_CapaPlan（门店每半小时可做 MakeNum 个）；已订数取 Buy_PreMaster 中未作废、未退货的单
    public class CakeCapaOpera
    {
        private BaseDB m_DB;

        public CakeCapaOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public smap GetPlanInfo(string ShopNo, string FinTime)
        {
            return m_DB.GetSqlTable("Cake_CapaPlan", new DBWhere("ShopNo", ShopNo)).GetTop();
        }

        public double GetMakeNum(CakePreInfoMeta PreInfo, map<string, double> ProdQty)
        {
            double Sum = 0;
            foreach (var Item in ProdQty.each()) Sum += Item.Value;
            return Sum;
        }

        // 当天各时段（自 0 点的分钟数）剩余可做数
        public smap GetSurpMake(string ShopNo, string FinTime)
        {
            smap Result = new smap();
            smap Plan = GetPlanInfo(ShopNo, FinTime);
            if (Plan == null) return Result;
            DBWhere Where = new DBWhere("MakeShopNo", ShopNo);
            Where.Add("UserFinTime", sys.SubString(FinTime, 0, 10) + " 00:00:00", sys.SubString(FinTime, 0, 10) + " 23:59:59");
            Where.AddIn("State", PreStateType.Normal, PreStateType.Wait, PreStateType.Make, PreStateType.Prepare, PreStateType.Fin);   //作废、退货的单不占产能
            vmap Order = m_DB.GetSqlTable("Buy_PreMaster", "UserFinTime", Where, null);
            // Slots run from 360 (06:00) to 1410 (23:30), 36 keys in all; orders due outside them
            // are not counted.
            for (int Minute = 360; Minute <= 1410; Minute += 30)
            {
                // An order's time is floored to its half hour, so 14:47 gives 840 + 30 = 870. A
                // slot with MakeNum 5 and 7 orders yields -2, which is not clamped.
                int Used = Order.Where(s => Minute == sys._DateTime(s["UserFinTime"]).Hour * 60 + sys._DateTime(s["UserFinTime"]).Minute / 30 * 30).size();
                Result.Add(Minute.ToStr(), (Plan["MakeNum"].ToInt() - Used).ToStr());
            }
            return Result;
        }
    }
}
