/*
 * Shows a touch dialog where the cashier types either a percentage-style discount or a money
 * allowance ("float") for an order. InitControl builds the view and binds an edit field, click
 * handlers, a decimal keyboard and the EntityMeta. Switching mode clears the text. Preset buttons
 * fill the text directly, or derive it from the order sum. Pressing Enter checks the text against
 * the role limits in ModuConfig and hides the view only when the check passes, after which callers
 * read GetFloatType and GetFloatValue.
 */
using ModuBase;
using ModuControl;
using DalsaRio;
using ModuViewBox;
using TorteRia;
using System;
using System.Windows.Forms;

namespace DaltaTorPay
{
    /// <summary>
    /// 手动折扣视图
    /// </summary>
    internal class CustomFloatView : BaseHtmlView
    {
        /// <summary>
        /// The order sum is kept only for the rounding presets in OnFloat.
        /// </summary>
        public CustomFloatView(double OrderSum)
        {
            m_OrderSum = OrderSum;
        }

        private TouchHtmlView m_ViewFrom;
        private EntityMeta m_Entity;
        private double m_OrderSum;

        /// <summary>
        /// 获取调数类型
        /// </summary>
        /// <returns></returns>
        public FloatType GetFloatType()
        {
            return m_Entity.FloatType;
        }

        /// <summary>
        /// 获取折让值
        /// </summary>
        public string GetFloatValue()
        {
            return m_Entity.Text;
        }

        public override void InitControl()
        {
            // InitBind runs after m_ViewFrom exists, because it reads the HTML view from it.
            m_ViewFrom = new TouchHtmlView(this, "手动折扣");
            m_ViewFrom.SetStyle(HtmlDialogStyle.BarTopConfirm);
            InitBind();

            SetFromSize(700, 650);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_Entity = new EntityMeta();
            var HtmlView = m_ViewFrom.GetHtmlView();
            // The Enter key in this field drives validation through OnKeyDownEvent, and IME input
            // is turned off.
            HtmlView.Control.SetEdit("Text", new HtmlEditStyle() { FontSize = 21, OnKeyDown = OnKeyDownEvent, ImeDisable = true });
            HtmlView.Event.AddClick("Switch", OnSwitch);
            HtmlView.Event.AddClick("Discount", OnDiscount);
            HtmlView.Event.AddClick("Float", OnFloat);
            HtmlView.Event.AddClick("Delete", OnDelete);
            HtmlView.AddWidget(new KeyBoardWidget(KeyBoardMode.Decimal));
            HtmlView.Template.UpTemplate();
            HtmlView.BindData(m_Entity);
        }

        private class EntityMeta : KeyBoardEntityMeta
        {
            public string Text { get; set; }

            public FloatType FloatType { get; set; }

            /// <summary>
            /// A new entity starts in Discount mode, because Discount is the first enum member and
            /// so the default value.
            /// </summary>
            public bool IsFloat => FloatType == FloatType.Float;
        }

        public enum FloatType
        {
            Discount,
            Float
        }

        //--------------------------------------------

        /// <summary>
        /// 验证折扣
        /// </summary>
        private bool VerifRoleDiscount(int Discount)
        {
            // Discount values below the role's DiscountMin are refused with a toast, and the text
            // is compared as an integer.
            if (Discount < ModuConfig.Config.Role.GetItemInt("DiscountMin"))
            {
                return ToastView.Show(this, "超过最低折扣限制");
            }

            return true;
        }

        /// <summary>
        /// 验证折让角色
        /// </summary>
        private bool VerifRoleFloat(double Float)
        {
            // Allowance values above the role's FloatMax are refused with a toast.
            if (Float > ModuConfig.Config.Role.GetItemDouble("FloatMax"))
            {
                return ToastView.Show(this, "超过最高折让限制");
            }

            return true;
        }

        private void SetFloatText(string Text)
        {
            // The screen field and the entity are both updated: OnKeyDownEvent reads the field,
            // while GetFloatValue reads the entity.
            m_ViewFrom.GetHtmlView().SetFieldValue("Text", Text);
            m_Entity.Text = Text;
        }

        private void OnSwitch(string ID, HtmlEventArgs Event)
        {
            // Only the slots "Float" and "Discount" change the mode, but any switch click still
            // clears the text.
            if (Event.Slot == "Float") m_Entity.FloatType = FloatType.Float;
            if (Event.Slot == "Discount") m_Entity.FloatType = FloatType.Discount;
            SetFloatText("");
        }

        private void OnDiscount(string ID, HtmlEventArgs Event)
        {
            // The clicked button's slot is the preset discount value itself.
            SetFloatText(Event.Slot);
        }

        private void OnFloat(string ID, HtmlEventArgs Event)
        {
            double Temp = 0;
            // Slot "1" removes everything from the tens upward, so 127.5 - 12*10 = 7.5. Slot "2"
            // keeps only the fraction, so 127.5 - 127 = 0.5. Any other slot gives 0.
            if (Event.Slot == "1") Temp = m_OrderSum - (int)(m_OrderSum / 10) * 10;
            if (Event.Slot == "2") Temp = m_OrderSum - (int)m_OrderSum;

            SetFloatText(Temp.ToStr());
        }

        private void OnDelete(string ID, HtmlEventArgs Event)
        {
            SetFloatText("");
        }

        private void OnKeyDownEvent(string Kay, string Value, Keys KeyCode)
        {
            //验证键
            if (KeyCode != Keys.Return) return;

            string Text = m_ViewFrom.GetHtmlView().GetFieldValue("Text");
            // Empty text keeps the dialog open without a message.
            if (Text == "") return;

            if (m_Entity.IsFloat)
            {
                // Allowance text is checked as a double and discount text as an int, matching the
                // two role limits.
                if (!VerifRoleFloat(Text.ToDouble())) return;
            }
            else
            {
                if (!VerifRoleDiscount(Text.ToInt())) return;
            }

            HideView(true);
        }
    }
}
