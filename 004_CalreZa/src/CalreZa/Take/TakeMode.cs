/*
 * Query modes Wait, Buy, Refund and Order for the Take namespace.
 */
using ModuHandleBuy;
using ModuHandlePay;

namespace CalreZa.Take
{
    enum TakeQueryMode
    {       
        Wait,
        Buy,
        Refund,
        Order,
    }
}
