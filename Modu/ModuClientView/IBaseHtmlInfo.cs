/*
 * The minimal view contract used by dialogs and popups: the connection, running a method on the
 * view's thread, and whether the view is shown.
 */
using ModuData;

namespace ModuClientView
{
    // Html视图的父版接口
    public interface IBaseHtmlInfo
    {
        ConnectManag GetConnect();
        void Invoke(BaseMethodEvent Method);
        bool IsShow();
    }
}
