/*
 * Lists dialog style choices and defines the facade that an HTML view offers. Callers can show the
 * view as a popup at a point, as a dialog returning a bool, or as a flyout placed against an
 * owner. They can then hide it, ask whether it is shown, and register a disposal callback.
 */
using ModuBase;
using System.Drawing;
using System.Windows.Forms;

namespace TorteRia
{
    /// <summary>
    /// 弹出框的样式
    /// </summary>
    public enum HtmlDialogStyle
    {
        Default,        //默认样式
        Confirm,        //确认样式
        Cancel,         //取消样式
        NotFooter,      //无底部
        NotTitle,       //无标题
        NotAll,         //底部和标题都没有
        Popup,          //弹出样式
        Normal,
        Blue,
        KeyBoard,
        Style3,
        MaxMin,
        TouchMinWhite,
        TouchMax,
        Bottom,
        Footer,
        Full,
        BarTopConfirm,
        NotButton,
        Single
    }

    /// <summary>
    /// This is the callback type for SetDispose. It takes no arguments, so a handler that needs the
    /// view must capture it itself.
    /// </summary>
    public delegate void HtmlFromDisposeEvent();

    /// <summary>
    /// Html控件门面
    /// </summary>
    public interface IHtmlControl
    {
        //获取自身
        Control GetControl();
        
        //弹出框样式
        void ShowPopup(Control Owner, Point Location, Size Size);

        //窗口样式
        bool ShowDialog(Control Owner, Size Size, string Title);

        //对话框样式
        void ShowFlyout(Control Owner, FlyoutLocation Location, Size Size, FlyoutIndent Indent);

        //隐藏窗口
        void HideView(bool ReState);

        //检测窗口是否显示
        bool IsShow();

        //设置释放事件
        void SetDispose(HtmlFromDisposeEvent Call);
    }

}
