/*
 * Lists a shop's attached devices of one kind, including both this machine's devices and the
 * shop-wide ones.
 */
using ModuBase;
using ModuData;

namespace ModuHandleDevice
{
    // 外接设备：Syem_DeviceInfo（Mac 为空的行是门店各机通用的设备）
    public class DeviceOpera
    {
        private BaseDB m_DB;

        public DeviceOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 本机的设备在前
        public DeviceInfoList GetDeviceList(string ShopNo, string Mac, DeviceHardType Type)
        {
            DBWhere Where = new DBWhere("ShopNo", ShopNo);
            // The empty Mac value pulls in rows shared by every machine in the shop.
            Where.AddIn("Mac", new vstring(Mac, ""));
            Where.Add("HardType", sys._i(Type));
            // The empty Mac sorts lowest, so in descending order the shop-wide rows come after
            // this machine's rows.
            return new DeviceInfoList(m_DB.GetSqlTable("Syem_DeviceInfo", "Port", Where, "Mac DESC"));
        }
    }
}
