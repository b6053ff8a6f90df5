/*
 * Shows a blocking message box over the form of the owner's current view, or writes the text to
 * standard error when no form is visible.
 */
using System;
using System.Windows.Forms;
using ModuClientView;

namespace ModuViewBox
{
    // 提示框：须点确定关闭；无用户操作时写到标准错误
    public static class FlyoutBox
    {
        public static void Show(IFormShow Owner, string Text)
        {
            // If GetShowView returns null, the box is shown without an owner.
            if (!MessageView.IsUser()) Console.Error.WriteLine(Text);
            else MessageBox.Show(Owner.GetShowView()?.FindForm(), Text, "提示");
        }
    }
}
