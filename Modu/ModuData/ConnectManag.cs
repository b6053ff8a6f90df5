/*
 * Builds the MySQL connection string from Config once, at construction, and keeps the resulting
 * BaseDB together with the signed-in user's info, which only code in the same assembly can set.
 */
using ModuBase;
using ModuConfig;
using MySqlConnector;

namespace ModuData
{
    // 数据库连接与签到信息
    public class ConnectManag
    {
        private BaseDB m_ServerDB;
        private smap m_SignInfo;

        // 按 Config 的库设置连接
        public ConnectManag()
        {
            MySqlConnectionStringBuilder Text = new MySqlConnectionStringBuilder();
            Text.Server = Config.DBHost;
            Text.Port = (uint)Config.DBPort;
            Text.Database = Config.DBName;
            Text.UserID = Config.DBUser;
            Text.Password = Config.DBPass;
            Text.CharacterSet = "utf8mb4";
            // TINYINT columns stay integers instead of booleans, and zero dates are returned as
            // DateTime.MinValue instead of raising an error.
            Text.TreatTinyAsBoolean = false;
            Text.ConvertZeroDateTime = true;
            m_ServerDB = new BaseDB(Text.ConnectionString);
        }

        public BaseDB GetServerDB()
        {
            return m_ServerDB;
        }

        // 未签到为 null；键：UserNo UserName AuthRole ShopNo ShopName BusinNo
        public smap GetSignInfo()
        {
            return m_SignInfo;
        }

        public string GetBusinNo()
        {
            // Before sign-in the business number is an empty string rather than null.
            return m_SignInfo == null ? "" : m_SignInfo["BusinNo"];
        }

        internal void SetSignInfo(smap Info)
        {
            m_SignInfo = Info;
        }
    }
}
