/*
 * Returns a new SaleBuyView on each call as the sale screen.
 */
using ModuBase;
using ModuDevice;
using ModuData;
using ModuViewBind;
using TorteRia;
using ModuClientView;
using ModuClientControl;

namespace CalreZa
{
    public class BuyMainView
    {
        public static BaseView GetSaleView(ConnectManag Connect)
        {
            return new SaleBuyView();
        }
    }
}
