/*
 * Declares an empty class whose only member is a parameterless constructor, with no state or
 * behaviour.
 */
using ModuBase;
using ModuData;
using ModuDevice;
using ModuControl;
using ModuConfig;
using ModuClientControl;
using TorteRia;
using ModuHandleBase;
using ModuViewBox;
using ModuHandleDelivery;
using ModuClientView;
using NorleZo;

namespace CalreZa
{
    class SeatBuyView
    {
        public SeatBuyView() { }
    }
}
