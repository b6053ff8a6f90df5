/*
 * A typed list of attached devices built from query rows.
 */
using ModuBase;

namespace ModuHandleDevice
{
    public class DeviceInfoList : BaseMetaList<DeviceInfoMeta>
    {
        public DeviceInfoList(vmap Data) : base(Data)
        {
        }
    }
}
