/*
 * Decouples the tab widgets from the dialog: IGiveWidgetData gives widgets the connection, view,
 * frame and plan list, while IGiveHandleData is what the dialog asks of each tab's handle to check
 * selections and produce give data.
 */
using ModuBase;
using ModuData;
using TorteRia;
using ModuHandleGive;
using ModuHandleBase;
using ModuHandleCard;
namespace DaltaTorGive
{
    interface IGiveWidgetData
    {
        ConnectManag GetConnect();
        BaseHtmlView GetHtmlView();
        TouchHtmlBox GetViewFrom(); 
        GivePlanList GetGivePlan();
    }
    interface IGiveHandleData
    {
        bool VerifSelect(out string Err);
        GiveInfoList GetGiveData(CardInfoMeta CardInfo);
    }
}
