/*
 * Polls the notice table on a WinForms timer and passes each new notice to one bound handler.
 * Binding records the current highest NoteID, so only notices added after binding are delivered.
 */
using System.Windows.Forms;
using ModuBase;
using ModuConfig;
using ModuData;

namespace ModuNotice
{
    // 通知消息：绑定后每 10 秒读取通知表中本店（ShopNo 为空即全部门店）的新通知，逐条交给绑定的处理
    public static class NoticeMsg
    {
        public delegate void DelegateNotice(NoticeMeta Note);

        private static DelegateNotice OnNotice;
        private static Timer m_Timer;
        private static int m_LastID;

        public static void BindNotice(DelegateNotice Call)
        {
            // A later bind replaces the handler and moves the mark to the newest notice, but keeps
            // the running timer.
            OnNotice = Call;
            smap Last = new ConnectManag().GetServerDB().GetSqlQuery("SELECT IFNULL(MAX(NoteID), 0) AS NoteID FROM Note_Notice", null).GetTop();
            m_LastID = Last["NoteID"].ToInt();
            if (m_Timer != null) return;
            // A WinForms Timer ticks on the thread's message loop, so the handler runs on the UI
            // thread.
            m_Timer = new Timer() { Interval = 10000 };
            m_Timer.Tick += (s, e) => Receive();
            m_Timer.Start();
        }

        private static void Receive()
        {
            vmap Data = new ConnectManag().GetServerDB().GetSqlQuery("SELECT * FROM Note_Notice WHERE NoteID > @NoteID AND ShopNo IN ('', @ShopNo) ORDER BY NoteID", new smap("NoteID", m_LastID.ToStr(), "ShopNo", Config.ShopNo));
            foreach (NoticeMeta Note in new BaseMetaList<NoticeMeta>(Data).each())
            {
                // The mark advances before the handler runs, so a handler that throws will not
                // receive that notice again.
                m_LastID = Note.NoteID;
                OnNotice(Note);
            }
        }
    }
}
