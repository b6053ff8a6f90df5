/*
 * An attached device, holding only its port.
 */
using ModuBase;

namespace ModuHandleDevice
{
    // 本机外接设备：Port 为设备端口
    public class DeviceInfoMeta : BaseMeta
    {
        public string Port { get; set; } = "";
    }
}
