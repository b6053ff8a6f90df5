/*
 * Reads one device settings row for a shop and machine.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 设备配置：Syem_DeviceConfig 按 门店+网卡地址，没有本机行时取该门店 Mac 为空的行
    public class SyemConfigOpera
    {
        private BaseDB m_DB;

        public SyemConfigOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public smap GetDeviceConfig(string ShopNo, string Mac)
        {
            DBWhere Where = new DBWhere("ShopNo", ShopNo);
            Where.AddIn("Mac", new vstring(Mac, ""));
            // Mac IN (Mac, "") sorted Mac DESC puts the machine's own row before the shop default;
            // no row at all gives an empty map, not null.
            return m_DB.GetSqlTable("Syem_DeviceConfig", Where, "Mac DESC").GetTop() ?? new smap();
        }
    }
}
