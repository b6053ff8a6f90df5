/*
 * Kinds of attached hardware, stored as integers.
 */
namespace ModuHandleDevice
{
    // 外接设备的种类（Syem_DeviceInfo.HardType）
    public enum DeviceHardType
    {
        StatusScale = 1,    //电子秤
        StatusCard = 2      //读卡器
    }
}
