/*
 * Redeems a draw code in three steps. FindDraw loads the Give_DrawInfo row, VerifGive rejects a
 * missing or already redeemed code, and SaveGive marks the code redeemed and logs each gift in one
 * SQL batch. SaveGive does not check State itself, so VerifGive is expected to run first.
 */
using System;
using ModuBase;
using ModuData;

namespace ModuHandleGive
{
    // 抽奖兑奖：Give_DrawInfo（DrawCode 兑奖码，中奖的赠送方案 PrefNo，State 1 已兑），兑出的赠品记 Give_DrawLog
    public class GiveDraw
    {
        public class MasterMeta : BaseMeta
        {
            public string DrawNo { get; set; } = "";
            public string DrawName { get; set; } = "";
            public string DrawCode { get; set; } = "";
            public int State { get; set; }
        }

        public class DrawMeta
        {
            public MasterMeta Master;
            public string DrawItem;     //中奖的赠送方案
        }

        private BaseDB m_DB;

        public GiveDraw(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 没有为 null
        public DrawMeta FindDraw(string Code)
        {
            smap Info = m_DB.GetSqlTable("Give_DrawInfo", new DBWhere("DrawCode", Code)).GetTop();
            if (Info == null) return null;
            MasterMeta Master = new MasterMeta();
            Master.SetValue(Info);
            // DrawItem carries the row's PrefNo, the gift plan the code won.
            return new DrawMeta() { Master = Master, DrawItem = Info["PrefNo"] };
        }

        public bool VerifGive(DrawMeta Draw, out string Err)
        {
            // Null is tested before State, so a missing code reports not found; any State other
            // than 1 passes.
            Err = Draw == null ? "兑奖码不存在！" : Draw.Master.State == 1 ? "奖品已兑换！" : "";
            return Err == "";
        }

        public bool SaveGive(string ShopNo, DrawMeta Draw, GiveInfoMeta Give)
        {
            DBSql Sql = new DBSql();
            // The state update and the log inserts go into the same DBSql and are sent in a single
            // ExecyteSQL call, one log row per gift line, stamped with the local time.
            Sql.AddUp("Give_DrawInfo", new smap("State", "1"), new DBWhere("DrawCode", Draw.Master.DrawCode));
            foreach (ModuHandleBase.GoodsMeta Item in Give.GiveList.each())
            {
                Sql.AddInsert("Give_DrawLog", new smap("DrawCode", Draw.Master.DrawCode, "ShopNo", ShopNo, "ItemNo", Item.ItemNo, "ItemName", Item.ItemName, "ItemCnt", Item.ItemCnt.ToStr(), "OptTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            }
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
