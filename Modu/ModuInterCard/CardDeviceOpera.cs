using ModuData;
using ModuHandleDevice;
using StandIn;

namespace ModuInterCard
{
    // 读卡器：设备配置取自 DeviceOpera，读卡交给读卡器
    public class CardDeviceOpera
    {
        private DeviceOpera m_DeviceOpera;
        private string m_Err = "";

        public CardDeviceOpera(ConnectManag Connect)
        {
            m_DeviceOpera = new DeviceOpera(Connect);
        }

        public string GetErr()
        {
            return m_Err;
        }

        public DeviceInfoList GetCardDevice(string ShopNo, string Mac)
        {
            return m_DeviceOpera.GetDeviceList(ShopNo, Mac, DeviceHardType.StatusCard);
        }

        public bool ReadCard(DeviceInfoMeta Device, out string CardNo)
        {
            return new CardReader(Device.Port).Read(out CardNo, out m_Err);
        }
    }
}
