/*
 * Runs a callback once, 500 ms later, on a Windows Forms timer. The callback travels in the
 * timer's Tag, and the tick handler stops the timer, runs the callback and disposes the timer.
 */
using System;
using System.Windows.Forms;

namespace TorteRia
{
    class TimeDispose
    {
        public delegate void DisposeEvent();

        public static void Dispose(DisposeEvent Call)
        {
            Timer HideTimer = new Timer();
            HideTimer.Tag = Call;
            HideTimer.Interval = 500;
            HideTimer.Tick += OnTimerHide;
            HideTimer.Enabled = true;
            HideTimer.Start();
        }

        /// <summary>
        /// 事件处理
        /// </summary>
        public static void OnTimerHide(object sender, EventArgs e)
        {
            // Disabling before the callback stops any further ticks, so the callback runs a single
            // time even when it takes longer than the interval.
            Timer Timer = sender as Timer;
            Timer.Enabled = false;

            DisposeEvent Call = Timer.Tag as DisposeEvent;
            Call();

            Timer.Dispose();
        }
    }
}
