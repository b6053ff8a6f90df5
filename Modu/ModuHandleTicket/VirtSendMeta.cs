/*
 * Gives the send method and the target card or mobile for new virtual tickets.
 */
using ModuBase;

namespace ModuHandleTicket
{
    public class VirtSendMeta : BaseMeta
    {
        public VirtSendType SendType { get; set; }
        public string CardNo { get; set; } = "";
        public string Mobile { get; set; } = "";
    }
}
