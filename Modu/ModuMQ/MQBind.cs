/*
 * Keeps one combined delegate per channel, so binding again adds a receiver rather than replacing
 * one.
 */
using System;
using ModuBase;

namespace ModuMQ
{
    // 进程内消息：按通道登记接收者，Send 同步交给该通道的每个接收者（如客显屏）
    public static class MQBind
    {
        private static map<string, Action<string, object>> m_Bind = new map<string, Action<string, object>>();

        public static void Bind(string Channel, Action<string, object> Call)
        {
            // Binding the same handler twice makes it run twice on each Send.
            m_Bind[Channel] = m_Bind.Get(Channel, null) + Call;
        }

        public static void Send(string Channel, string Kay, object Data)
        {
            Action<string, object> Call = m_Bind.Get(Channel, null);
            // Sends to unbound channels are ignored; an exception thrown by one receiver stops the
            // receivers after it.
            if (Call != null) Call(Kay, Data);
        }
    }
}
