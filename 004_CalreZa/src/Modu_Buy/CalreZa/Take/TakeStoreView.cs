/*
 * Declares TakeStoreView, an internal class with no fields, methods or behavior.
 */
using ModuBase;
using ModuDevice;
using ModuData;
using ModuViewBind;
using TorteRia;
using ModuInterTake;
using ModuHandleOrder;
using ModuConfig;
using ModuClientView;
using ModuClientControl;

namespace CalreZa
{
    class TakeStoreView
    {
    }
}
