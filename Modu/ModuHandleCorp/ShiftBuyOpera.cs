/*
 * Manages cashier shifts stored in Rare_ShiftLog. OpenShift reuses or creates a cashier's open
 * shift at a shop. GetShiftLong loads one shift by its id, and VerifActivityShift and ShiftLock
 * build on it to confirm the shift is still open at the given shop before documents are saved.
 */
using System;
using ModuBase;
using ModuData;

namespace ModuHandleCorp
{
    // 收银班次：Rare_ShiftLog
    public class ShiftBuyOpera
    {
        private BaseDB m_DB;

        public ShiftBuyOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public ShiftBuyLogMeta GetShiftLong(string ShiftSID)
        {
            smap Row = m_DB.GetSqlTable("Rare_ShiftLog", new DBWhere("ShiftSID", ShiftSID)).GetTop();
            // An unknown ShiftSID returns null rather than an empty record.
            if (Row == null) return null;
            ShiftBuyLogMeta Meta = new ShiftBuyLogMeta();
            Meta.SetValue(Row);
            return Meta;
        }

        // 本店当班（未交接）的班次
        public bool VerifActivityShift(string ShopNo, string ShiftSID)
        {
            ShiftBuyLogMeta Meta = GetShiftLong(ShiftSID);
            // All three must hold: the shift exists, belongs to this shop, and has State 0. A
            // shift from another shop fails even if it is open.
            return Meta != null && Meta.ShopNo == ShopNo && Meta.State == 0;
        }

        // 保存单据前锁定班次：班次须在本店当班
        public bool ShiftLock(string ShopNo, string ShiftSID, out string Err)
        {
            // The method only checks the shift. Success is an empty Err.
            Err = VerifActivityShift(ShopNo, ShiftSID) ? "" : "当前班次已交接,请重新登录！";
            return Err == "";
        }

        // 收银员在本店当班的班次，没有时开班
        public string OpenShift(string ShopNo, string UserNo)
        {
            DBWhere Where = new DBWhere("ShopNo", ShopNo);
            Where.Add("UserNo", UserNo);
            Where.Add("State", "0");
            // When several open shifts exist, the one with the latest StartTime is reused.
            smap Row = m_DB.GetSqlTable("Rare_ShiftLog", Where, "StartTime DESC").GetTop();
            if (Row != null) return Row["ShiftSID"];
            // The "N" format gives 32 hex digits with no hyphens.
            string ShiftSID = Guid.NewGuid().ToString("N");
            DBSql Sql = new DBSql();
            Sql.AddInsert("Rare_ShiftLog", new smap("ShiftSID", ShiftSID, "ShopNo", ShopNo, "UserNo", UserNo, "StartTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "State", "0"));
            // A failed insert returns an empty string instead of the new id.
            return m_DB.ExecyteSQL(Sql, false) ? ShiftSID : "";
        }
    }
}
