/*
 * Contract for a pre-order info view: it exposes its HTML views and its PreInfoEntityMeta entity,
 * plus three refresh calls that each implementer carries out.
 */
using ModuBase;
using ModuClientView;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandlePay;
using ModuInterBuy;
using TorteRia;

namespace CalreZa.Pre
{
    interface IPreInfoData
    {
        BaseHtmlView GetBaseView();
        HtmlViewData GetHtmlView();
        PreInfoEntityMeta GetEntity();

        void UpViewData(); //更新当前订单
        void UpMakeShop(); //更新制作门店
        void UpDeliverFee(); //重算配送费
    }
}
