/*
 * Reads global and per-shop settings as text and converts them to bool, int or a list check. Every
 * typed getter goes through GetConfig or FindShopConfig, so a missing row gives an empty string
 * before conversion.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 系统参数：Syem_ConfigInfo（全局），Syem_ShopConfig（门店）；缺项按 "" / false / 0
    public class SyemOpera
    {
        private BaseDB m_DB;

        public SyemOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public string GetConfig(string Kay)
        {
            smap Info = m_DB.GetSqlTable("Syem_ConfigInfo", "ConfigValue", new DBWhere("ConfigKay", Kay), null).GetTop();
            return Info == null ? "" : Info["ConfigValue"];
        }

        public bool GetConfigBool(string Kay)
        {
            return IsTrue(GetConfig(Kay));
        }

        public int GetConfigInt(string Kay)
        {
            return GetConfig(Kay).ToInt();
        }

        // 逗号分隔的参数值中含 Item
        public bool GetConfigCheck(string Kay, string Item)
        {
            // Matches whole items only: with the value "A,B,C", Item "B" is found and "AB" is not.
            return sys.separ(GetConfig(Kay), ',').find(Item);
        }

        public string GetShopConfig(string ShopNo, string Kay)
        {
            smap Info = FindShopConfig(ShopNo, Kay);
            return Info == null ? "" : Info["ConfigValue"];
        }

        public bool GetShopConfigBool(string ShopNo, string Kay)
        {
            return IsTrue(GetShopConfig(ShopNo, Kay));
        }

        public int GetShopConfigInt(string ShopNo, string Kay)
        {
            return GetShopConfig(ShopNo, Kay).ToInt();
        }

        // 门店有设置取门店的，否则取全局
        public bool GetMultConfigBool(string ShopNo, string Kay)
        {
            smap Info = FindShopConfig(ShopNo, Kay);
            // A shop row overrides the global value even when its value is empty, and an empty
            // value then reads as false.
            return IsTrue(Info == null ? GetConfig(Kay) : Info["ConfigValue"]);
        }

        // 用户编号 → 用户名
        public smap GetUserName(vstring UserNo)
        {
            return m_DB.GetSqlTable("Syem_UserInfo", "UserNo,UserName", new DBWhere("UserNo", UserNo), null).Tosmap("UserNo", "UserName");
        }

        private smap FindShopConfig(string ShopNo, string Kay)
        {
            DBWhere Where = new DBWhere("ShopNo", ShopNo);
            // Both the shop and the key must match; the first matching row is used.
            Where.Add("ConfigKay", Kay);
            return m_DB.GetSqlTable("Syem_ShopConfig", "ConfigValue", Where, null).GetTop();
        }

        private static bool IsTrue(string Value)
        {
            // Only "1", or "true" in any letter case, is true; values such as "yes" or "0" read as
            // false.
            return Value == "1" || Value.ToLower() == "true";
        }
    }
}
