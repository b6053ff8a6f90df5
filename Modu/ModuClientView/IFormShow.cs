/*
 * Implementers hand back the WinForms control that stands for them on screen.
 */
namespace ModuClientView
{
    // 提供显示控件的界面
    public interface IFormShow
    {
        System.Windows.Forms.Control GetShowView();
    }
}
