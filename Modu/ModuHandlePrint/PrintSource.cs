/*
 * Builds print parameters for a shift report from three sources: the shift log row, the shift's
 * cash sales and its payment totals. Each parameter is keyed by a Chinese label.
 */
using System;
using ModuBase;

namespace ModuHandlePrint
{
    // 打印数据源；班结单：班次时间、本班现购、各支付方式与合计上缴
    public class PrintSource
    {
        private BaseDB m_DB;
        private PrintOrderType m_Type;

        public PrintSource(BaseDB DB, PrintOrderType Type)
        {
            m_DB = DB;
            m_Type = Type;
        }

        public PrintData GetPrintData(string SID)
        {
            PrintData Data = new PrintData();
            // A missing shift row gives an empty map, so the start time prints as blank.
            smap Shift = m_DB.GetSqlTable("Rare_ShiftLog", new DBWhere("ShiftSID", SID)).GetTop() ?? new smap();
            smap Sale = m_DB.GetSqlQuery("SELECT COUNT(*) AS Num, IFNULL(SUM(Consume), 0) AS Amt FROM Buy_SaleMaster WHERE ShiftSID = @SID", new smap("SID", SID)).GetTop();
            vmap Pay = m_DB.GetSqlQuery("SELECT t.PayName, SUM(p.PayAmt) AS Amt FROM Rare_ShiftPay p JOIN Dict_PayType t ON t.PayNo = p.PayNo WHERE p.ShiftSID = @SID GROUP BY t.PayNo, t.PayName", new smap("SID", SID));
            // IFNULL makes Amt 0 for a shift with no sales, and the zero-count check guards the
            // average: 3 sales totalling 150.00 give 50.00.
            double Num = Sale["Num"].ToDouble(), Amt = Sale["Amt"].ToDouble();
            Data.Param.Add("当前时间", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Data.Param.Add("开班时间", Shift.Get("StartTime", ""));
            Data.Param.Add("现购单数", Num);
            Data.Param.Add("现购金额", Amt.ToString("0.00"));
            Data.Param.Add("单均消费", (Num == 0 ? 0 : Amt / Num).ToString("0.00"));
            // Each payment type adds its own "<name>合计" field; 上缴合计 is the sum of those same rows.
            foreach (smap Row in Pay.each()) Data.Param.Add(Row["PayName"] + "合计", Row["Amt"].ToDouble().ToString("0.00"));
            Data.Param.Add("上缴合计", Pay.GetSum("Amt").ToString("0.00"));
            return Data;
        }
    }
}
