/*
 * Keeps one scale for the whole process: Init stores the configuration and drops any open device,
 * and Open creates the device on the configured port only if none exists. GetData reads the device
 * and compares the new weight with the previous reading, which is kept in shared static state.
 */
using ModuBase;
using ModuHandleDevice;
using StandIn;

namespace ModuDevice
{
    // 本机电子秤：Init 记下设备配置，Open 连接，读数时累计稳定次数
    public static class ScaleFactory
    {
        private static DeviceInfoMeta m_DeviceInfo;
        private static ScaleDevice m_Device;
        private static ScaleData m_Data;

        public static void Init(DeviceInfoMeta DeviceInfo)
        {
            m_DeviceInfo = DeviceInfo;
            m_Device = null;
        }

        public static void Open()
        {
            if (m_Device == null && m_DeviceInfo != null) m_Device = new ScaleDevice(m_DeviceInfo.Port);
        }

        // 未连接为 null
        public static ScaleData GetData()
        {
            if (m_Device == null) return null;
            double Weight = m_Device.Read();
            // Reads of 1.20, 1.20 and 1.20 give StableNum values of 0, 1 and 2, and a following
            // read of 1.25 resets it to 0; the first read also gives 0.
            int StableNum = m_Data != null && sys.IsEqual(m_Data.Weight, Weight) ? m_Data.StableNum + 1 : 0;
            m_Data = new ScaleData() { Weight = Weight, StableNum = StableNum };
            return m_Data;
        }

        public static double GetWeight()
        {
            ScaleData Data = GetData();
            // When no device is connected the result is 0, the same as a reading of zero.
            return Data == null ? 0 : Data.Weight;
        }
    }
}
