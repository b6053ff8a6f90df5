/*
 * Holds one benefit entry for display; ValidTip is built from ValidTime by
 * FormatText.TimeExpireTip on every read.
 */
using ModuBase;

namespace DaltaTorCard.Widget
{
    class BeneEntityMeta : BaseMeta
    {
        public string BeneNo { get; set; }
        public string BeneName { get; set; }
        public string ValidTime { get; set; }
        public string ValidTip { get => FormatText.TimeExpireTip(ValidTime); }
    }
}
