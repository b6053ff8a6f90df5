/*
 * On-screen keyboard for an HTML view that types into another control by sending keystrokes.
 * GetParam picks the template variant from the KeyBoardMode. Init wires the key clicks and exposes
 * IsKeyBoardNum for switching between letters and numbers. Each key press focuses the input
 * control before sending its keys.
 */
using System;
using ModuClientView;
using TorteRia;
using ModuControl;
using ModuBase;
using System.Windows.Forms;

namespace DalsaRio
{
    //键盘部件
    public class KeyBoardWidget: IHtmlViewWidget
    {
        HtmlViewData m_HtmlView;
        KeyBoardMode m_BoardMode;
        /// <summary>
        /// Name of the control that receives the keys; defaults to Text.
        /// </summary>
        string m_InputKay = "Text";

        bool m_ShowNum = false;

        public KeyBoardWidget(KeyBoardMode Mode)
        {
            m_BoardMode = Mode;
        }
        public KeyBoardWidget(KeyBoardMode Mode, string InputKay)
        {
            m_BoardMode = Mode;
            m_InputKay = InputKay;
        }

        HtmlExtendParam IHtmlViewWidget.GetParam()
        {
            // Abc and any unlisted mode use the default template; the other three modes pass their
            // name as the variant.
            if (m_BoardMode == KeyBoardMode.Abc)
            {
                return new HtmlExtendParam(this);
            }
            else if (m_BoardMode == KeyBoardMode.Number)
            {
                return new HtmlExtendParam(this, "Number");
            }
            else if (m_BoardMode == KeyBoardMode.Amount)
            {
                return new HtmlExtendParam(this, "Amount");
            }
            else if (m_BoardMode == KeyBoardMode.Decimal)
            {
                return new HtmlExtendParam(this, "Decimal");
            }
            return new HtmlExtendParam(this);
        }

        //控件创建
        void IHtmlViewWidget.Init(HtmlViewData HtmlView)
        {
            m_HtmlView = HtmlView;
            HtmlView.Event.AddClick("KeySwitch", OnSwitch);
            HtmlView.Event.AddClick("KeyNum", OnKeyEvent);
            HtmlView.Event.AddClick("KeyBack", OnBack);
            HtmlView.Event.AddClick("KeyEnter", OnEnter);

            m_HtmlView.Source.AddCustomField("IsKeyBoardNum", OnShowNum);
        }

        //获取键盘显示数据
        object OnShowNum(string Column)
        {
            return m_ShowNum;
        }

        //键盘切换
        void OnSwitch(string ID, HtmlEventArgs Event)
        {
            // Only the slot ABC shows letters; any other slot shows numbers. The refresh lets the
            // template read the new IsKeyBoardNum value.
            if (Event.Slot == "ABC")
            {
                m_ShowNum = false;
            }
            else
            {
                m_ShowNum = true;
            }

            m_HtmlView.RefreshData();
        }
        //发送键盘指令
        void SendCmd(string Cmd)
        {
            // Focus must move to the input first, because SendKeys sends to whichever control has
            // focus.
            m_HtmlView.Focus.SetControlFocus(m_InputKay);
            SendKeys.Send(Cmd);
        }

        void OnKeyEvent(string ID, HtmlEventArgs Event)
        {
            // The slot text is read as SendKeys syntax, so characters such as +, ^, %, ~, braces
            // and parentheses act as modifiers or key codes rather than literal text.
            SendCmd(Event.Slot);
        }
        //键盘退格
        void OnBack(string ID, HtmlEventArgs Event)
        {
            SendCmd("{BKSP}");
        }
        //键盘回车
        void OnEnter(string ID, HtmlEventArgs Event)
        {
            SendCmd("{ENTER}");
        }
    }
}
