/*
 * Numeric keypad prompt that accepts a decimal value only within a range. The value is held as
 * text in m_Entity.Input, which the constructors and setters pre-fill. Enter copies the field into
 * it and validates it, and GetInput parses it back to a double.
 */
using System;
using System.Windows.Forms;

using ModuBase;
using ModuConfig;

using ModuControl;
using TorteRia;
using ModuViewBox;

namespace DalsaRio
{
    public class NumInputBox : BaseHtmlView
    {
        TouchHtmlView m_ViewFrom;

        /// <summary>
        /// The range defaults to -1000000 through 1000000 until SetRange is called.
        /// </summary>
        double m_MaxNum = 1000000;
        double m_MinNum = -1000000;

        class EntityMeta : KeyBoardEntityMeta
        {
            public string Name
            {
                get;
                set;
            }

            public string Input
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Name labels the prompt and defaults to 数量; Input starts empty.
        /// </summary>
        EntityMeta m_Entity = new EntityMeta() { Input = "", Name = "数量" };

        public NumInputBox()
        {

        }

        public NumInputBox(string Name)
        {
            m_Entity.Name = Name;
        }

        public NumInputBox(double Input)
        {
            m_Entity.Input = Input.ToStr();
        }

        public NumInputBox(string Name, double Input)
        {
            m_Entity.Name = Name;
            m_Entity.Input = Input.ToStr();
        }

        public void SetName(string Name)
        {
            m_Entity.Name = Name;
        }

        public void SetRange(double Min, double Max)
        {
            m_MinNum = Min;
            m_MaxNum = Max;
        }

        public void SetInput(double Input)
        {
            m_Entity.Input = Input.ToStr();
        }

        public double GetInput()
        {
            // Reads the entity text, which Enter updates, so after a successful close this is the
            // validated number.
            return m_Entity.Input.ToDouble();
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this);
            m_ViewFrom.SetStyle(HtmlDialogStyle.KeyBoard);
            SetFromSize(480, 450);
            InitBind();
        }

        private void InitBind()
        {
            m_ViewFrom.AddClick("Clear", OnClear);
            m_ViewFrom.AddWidget(new KeyBoardWidget(KeyBoardMode.Decimal, "Input"));
            m_ViewFrom.GetHtmlView().Control.SetEdit("Input", new HtmlEditStyle { FontSize = 21, OnKeyDown = OnKeyDownEvent, ImeDisable = true });
            m_ViewFrom.BindData(m_Entity);

            // Pushed into the field after binding so a pre-filled value shows when the dialog
            // opens.
            m_ViewFrom.SetFieldValue("Input", m_Entity.Input);
            AddViewFrom(m_ViewFrom);
        }

        private void OnKeyDownEvent(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;

            // Copies the field text first so the checks below run on what was typed.
            m_Entity.Input = m_ViewFrom.GetFieldValue("Input");

            // Checks run in order: empty, below the minimum, above the maximum. For example, with
            // SetRange(0, 99), 120 shows the maximum message and keeps the dialog open, while 50
            // closes it with success.
            if (m_Entity.Input == "")
            {
                ToastView.Show(this, "不能为空!");
            }
            else if(m_Entity.Input.ToDouble() < m_MinNum)
            {
                ToastView.Show(this, "不能小于 " + m_MinNum.ToStr() + " !");
            }
            else if (m_Entity.Input.ToDouble() > m_MaxNum)
            {
                ToastView.Show(this, "不能大于 " + m_MaxNum.ToStr() + " !");
            }
            else HideView(true);
        }

        private void OnClear(object ID, HtmlEventArgs Event)
        {
            // Clears only the field; the entity keeps its last value until the next Enter.
            m_ViewFrom.SetFieldValue("Input", "");
        }
    }
}
