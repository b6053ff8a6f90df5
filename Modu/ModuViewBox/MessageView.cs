/*
 * Each call checks whether any form is visible. If so, it shows a modal box over the active form;
 * otherwise it writes to standard error and returns at once.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ModuViewBox
{
    // 消息框：有窗体显示（用户在操作）时弹出，否则写到标准错误，不阻塞
    public static class MessageView
    {
        public static bool IsUser()
        {
            // Any visible open form counts, including notice or toast windows.
            return Application.OpenForms.Cast<Form>().Any(s => s.Visible);
        }

        public static void Error(string Text)
        {
            if (IsUser()) MessageBox.Show(Form.ActiveForm, Text, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else Console.Error.WriteLine(Text);
        }

        // 提示后返回 false，以便 return MessageView.Alert(...)
        public static bool Alert(string Text)
        {
            if (IsUser()) MessageBox.Show(Form.ActiveForm, Text, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else Console.Error.WriteLine(Text);
            return false;
        }

        // 无用户操作时按"是"处理
        public static bool Confirm(string Text)
        {
            // Short-circuits, so no box is shown and true is returned when no form is visible.
            return !IsUser() || MessageBox.Show(Form.ActiveForm, Text, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
