/*
 * Declares what a pay widget exposes to its helpers: its HTML and base views, refresh and close,
 * and calls that start, edit, save or switch a payment.
 */
using ModuBase;
using ModuClientView;
using ModuHandleGive;
using ModuHandleMoney;
using ModuHandlePay;
using NorleZo;
using ModuInterPay;
using ModuPayBank;
using ModuPayOut;
using ModuViewBase;
using ModuViewBox;
using ModuViewGive;
using System.Security.Cryptography;
using System.Windows.Forms;
using static DaltaTor.PayWin;

namespace DaltaTorPay
{
    interface IPayWidgetData
    {
        TouchSimpHtml GetViewFrom();
        BaseView GetBaseView();
        void UpViewData();
        void Close();
        void SwitchCard(PayMeta PayInfo);
        void PayNew(PayTypeMeta PayType);
        void PayEdit(PayMeta PayInfo);
        void PaySave();

    }


}
