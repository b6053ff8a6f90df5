/*
 * Debounces with one WinForms timer. Each call restarts the countdown and replaces the target and
 * the callback, so only the last call fires once the interval passes.
 */
using System;
using System.Windows.Forms;

namespace ModuControl
{
    // 控件事件：输入停下 Interval 毫秒后才回调（连续输入只回调最后一次）
    public class ControlEvent
    {
        private Timer m_Timer;
        private Control m_Control;
        private Action<Control> m_Call;

        public void TimeChanged(Control Control, Action<Control> Call, int Interval, bool Repeat)
        {
            if (m_Timer == null)
            {
                m_Timer = new Timer();
                m_Timer.Tick += OnTick;
            }
            m_Timer.Stop();
            m_Control = Control;
            m_Call = Call;
            m_Timer.Interval = Interval;
            m_Timer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Stops first, so each burst of input gives one callback, not one per interval.
            m_Timer.Stop();
            m_Call(m_Control);
        }
    }
}
