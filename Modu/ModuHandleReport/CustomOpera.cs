/*
 * Checks custom report SQL by handing it to DBCalcuSql.VerifSQL, which returns a message.
 */
using ModuBase;

namespace ModuHandleReport
{
    // 自定义报表与扩展的 SQL
    public class CustomOpera
    {
        // 只允许单条查询
        public static bool VerifSQL(string Sql, out string Message)
        {
            return DBCalcuSql.VerifSQL(Sql, out Message);
        }
    }
}
