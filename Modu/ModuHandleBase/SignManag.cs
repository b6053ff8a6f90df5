/*
 * Signs a user in against the server database and records the result on the connection. SignStart
 * loads the settings first because SignIn reads the shop number from them. SignIn then checks the
 * user, the password hash, the active state and the shop, and only after all of these pass does it
 * write the sign-in info and load the role's item settings into Config.Role.
 */
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using ModuBase;
using ModuConfig;
using ModuData;

namespace ModuHandleBase
{
    // 签到：校验用户口令（SHA-256 十六进制），填签到信息与角色参数
    public class SignManag
    {
        private ConnectManag m_Connect;
        private BaseDB m_DB;

        public SignManag(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_DB = Connect.GetServerDB();
        }

        // 程序启动：读设置，以设置中的用户在其门店签到；失败时报错（标准错误与消息框），返回 null
        public static ConnectManag SignStart()
        {
            Config.Load(null);
            ConnectManag Connect = new ConnectManag();
            string Err;
            if (new SignManag(Connect).SignIn(Config.UserNo, Config.UserPass, out Err)) return Connect;
            System.Console.Error.WriteLine(Err);
            MessageBox.Show(Err, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        // 在 Config.ShopNo 门店签到
        public bool SignIn(string UserNo, string Password, out string Err)
        {
            Err = "";
            smap User = m_DB.GetSqlTable("Syem_UserInfo", new DBWhere("UserNo", UserNo)).GetTop();
            // A missing user and a wrong password give the same message; the stored Password must
            // exactly equal the lowercase hex digest from GetHash.
            if (User == null || User["Password"] != GetHash(Password))
            {
                Err = "用户或密码错误！";
                return false;
            }
            // Only State "1" counts as active; any other value, including an empty one, is
            // refused.
            if (User["State"] != "1")
            {
                Err = "用户已停用！";
                return false;
            }
            smap Shop = m_DB.GetSqlTable("Dict_ShopInfo", new DBWhere("ShopNo", Config.ShopNo)).GetTop();
            if (Shop == null)
            {
                Err = "门店 " + Config.ShopNo + " 不存在！";
                return false;
            }

            SignMeta Sign = new SignMeta(null);
            Sign.UserNo = User["UserNo"];
            Sign.UserName = User["UserName"];
            Sign.AuthRole = User["RoleNo"];
            Sign.ShopNo = Shop["ShopNo"];
            Sign.ShopName = Shop["ShopName"];
            Sign.BusinNo = Shop["BusinNo"];
            m_Connect.SetSignInfo(Sign.GetValue());

            // The role's items are turned into an ItemKay → ItemValue map for RoleConfig.
            Config.Role = new RoleConfig(m_DB.GetSqlTable("Syem_RoleItem", new DBWhere("RoleNo", Sign.AuthRole)).Tosmap("ItemKay", "ItemValue"));
            return true;
        }

        public SignMeta GetSign()
        {
            return new SignMeta(m_Connect.GetSignInfo());
        }

        public static string GetHash(string Password)
        {
            using (SHA256 Hash = SHA256.Create())
            {
                StringBuilder Text = new StringBuilder();
                // Null is hashed as an empty string; each digest byte becomes two lowercase hex
                // digits, so the result is always 64 characters.
                foreach (byte Item in Hash.ComputeHash(Encoding.UTF8.GetBytes(Password ?? ""))) Text.Append(Item.ToString("x2"));
                return Text.ToString();
            }
        }
    }
}
