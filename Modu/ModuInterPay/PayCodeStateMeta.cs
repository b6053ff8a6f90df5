/*
 * Result passed to payment callbacks: final state plus error text, which is empty on success.
 */
using ModuBase;

namespace ModuInterPay
{
    public class PayCodeStateMeta : BaseMeta
    {
        public PayCodeState State { get; set; }
        public string Err { get; set; } = "";
    }
}
