/*
 * Finds a shop's card readers through DeviceOpera, then reads, writes or clears cards on a chosen
 * device's port. Each card call opens a new CardReader on that port and stores its error text in
 * m_Err for GetErr.
 */
using ModuData;
using ModuHandleDevice;
using StandIn;

namespace ModuInterCard
{
    // 读卡器：设备配置取自 DeviceOpera，读卡交给读卡器
    public class CardDeviceOpera
    {
        private DeviceOpera m_DeviceOpera;
        /// <summary>
        /// Error text of the latest card operation; each write, clear or read sets it, and it is
        /// empty before any runs.
        /// </summary>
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

        // 读卡器都能读写各种卡
        public DeviceInfoList GetCardDevice(string ShopNo, string Mac, CardReadType ReadType)
        {
            // ReadType does not filter anything; this returns the same list as the two-argument
            // overload.
            return GetCardDevice(ShopNo, Mac);
        }

        public bool WriteCard(DeviceInfoMeta Device, string CardNo, string CardID, CardReadType ReadType)
        {
            // ReadType has no effect on the write; only the device's port, CardNo and CardID are
            // passed on.
            return new CardReader(Device.Port).Write(CardNo, CardID, out m_Err);
        }

        // 重写卡内码
        public bool ResetCard(DeviceInfoMeta Device, string CardNo, string CardID, CardReadType ReadType)
        {
            // Goes through WriteCard unchanged, so a reset writes the card the same way.
            return WriteCard(Device, CardNo, CardID, ReadType);
        }

        public bool DellCard(DeviceInfoMeta Device, string CardNo)
        {
            return new CardReader(Device.Port).Clear(CardNo, out m_Err);
        }

        public bool ReadCard(DeviceInfoMeta Device, out string CardNo)
        {
            return new CardReader(Device.Port).Read(out CardNo, out m_Err);
        }
    }
}
