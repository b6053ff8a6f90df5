/*
 * Accepts report SQL only when it is one SELECT or WITH query without comments or listed keywords;
 * otherwise Message names the first rule broken.
 */
using System.Text.RegularExpressions;

namespace ModuBase
{
    // 报表自定义 SQL 校验：只允许单条查询
    public static class DBCalcuSql
    {
        /// <summary>
        /// A match needs a word boundary before the keyword and either a boundary or an underscore
        /// name followed by '(' after it, so a column like UPDATE_TIME passes.
        /// </summary>
        private static readonly Regex m_Forbid = new Regex(@"\b(INSERT|UPDATE|DELETE|REPLACE|DROP|ALTER|CREATE|TRUNCATE|RENAME|GRANT|REVOKE|CALL|HANDLER|LOAD|LOCK|UNLOCK|SET|INTO|OUTFILE|DUMPFILE|SLEEP|BENCHMARK)(\b|_\w*\s*\()", RegexOptions.IgnoreCase);

        public static bool VerifSQL(string Sql, out string Message)
        {
            Message = "";
            // Trailing ';' are dropped first, so 'SELECT 1;;' passes while 'SELECT 1; ;' still
            // holds one ';' and fails.
            string Text = (Sql ?? "").Trim().TrimEnd(';').Trim();
            if (Text == "") Message = "查询语句为空！";
            else if (!Regex.IsMatch(Text, @"^(SELECT|WITH)\b", RegexOptions.IgnoreCase)) Message = "只能是 SELECT 查询！";
            else if (Text.IndexOf(';') >= 0) Message = "只能有一条语句！";
            else if (Text.Contains("--") || Text.Contains("/*") || Text.Contains("#")) Message = "不能含注释！";
            else if (m_Forbid.IsMatch(Text)) Message = "含不允许的关键字：" + m_Forbid.Match(Text).Value;
            return Message == "";
        }
    }
}
