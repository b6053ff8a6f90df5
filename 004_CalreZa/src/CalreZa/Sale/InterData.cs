/*
 * Contract for a sale screen: it exposes its views, seat and user info and product selector, and
 * offers refresh, clear and pay actions.
 */
using ModuBase;
using ModuClientView;
using ModuHandleBase;
using ModuHandleBuy;
using NorleZo;
using TorteRia;

namespace CalreZa.Sale
{ 
    interface ISaleBuyData
    {
        TouchSimpHtml GetViewFrom();
        BaseView GetBaseView();

        BuySeatMeta GetSeatInfo();
        BuyUserMeta GetUserInfo();

        IProdSelectData GetProdSelect();

        void UpViewData();

        void Clear();
        void BuyPay();
    }
}
