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
using CalreZa.Pay;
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

    interface ICodeCoupon
	{
        Code.CouponEntityList GetCouponList();
        PayList GetPayList(BaseHtmlView View, Code.CouponEntityList Coupon, ProdBuyList ProdList, out string Err);
    }
}
