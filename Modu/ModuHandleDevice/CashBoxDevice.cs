/*
 * Opens the cash drawer on the port set in this machine's device configuration.
 */
using ModuData;
using ModuHandleBase;

namespace ModuHandleDevice
{
    // 钱箱：本机设备配置的 CashBox 端口为空时没有钱箱
    public class CashBoxDevice
    {
        private SyemConfigOpera m_ConfigOpera;

        public CashBoxDevice(ConnectManag Connect)
        {
            m_ConfigOpera = new SyemConfigOpera(Connect);
        }

        public void OpenBox(string ShopNo, string Mac)
        {
            string Port = m_ConfigOpera.GetDeviceConfig(ShopNo, Mac).Get("CashBox", "");
            // When no CashBox port is configured, nothing happens and no error is raised.
            if (Port != "") CashDrawer.CashBoxPort.Open(Port);
        }
    }
}
