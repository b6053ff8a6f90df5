/*
 * Outcome of a third-party payment remedy: state and error text.
 */
using ModuBase;

namespace ModuInterPay
{
    public class PayExtendStateMeta : BaseMeta
    {
        public PayExtendState State { get; set; }
        public string Err { get; set; } = "";
    }
}
