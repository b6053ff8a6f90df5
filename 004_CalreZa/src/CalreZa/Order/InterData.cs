/*
 * Lists the entry kinds Step, Prod, Pay, Give and Order for a detail list, and a contract through
 * which a detail view exposes its TouchSimpHandle form and its BaseView.
 */
using ModuBase;
using ModuClientView;
using ModuDevice;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCake;
using ModuHandleCard;
using ModuHandleCorp;
using ModuHandleDelivery;
using ModuHandleDevice;
using ModuHandleOrder;
using ModuHandlePay;
using NorleZo;
using ModuInterBuy;
using ModuInterPay;
using ModuViewBind;
using ModuViewBox;
using TorteRia;

namespace CalreZa.Order
{
    public enum DetailItemType
    {
        Step,
        Prod,
        Pay,
        Give,
        Order,
    }

    interface IDetailData
    {
        TouchSimpHandle GetViewFrom();
        BaseView GetBaseView();
    }
}
