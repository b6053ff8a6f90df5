/*
 * Subscribes to incoming notices at construction and shows each one as an AlertView popup over the
 * owner form. System notices pop up at the bottom with the system icon. Manual notices map their
 * show type to a position, skip the popup entirely for Bar, and attach a click callback that
 * receives the notice. Other notice types are ignored.
 */
using System.Linq;
using System.Windows.Forms;
using ModuBase;
using ModuNotice;
using ModuHandleNote;
using ModuViewBox;
using ModuClientView;

namespace DaltaTorMain
{
    class NoticeHandle
    {
        private Form m_Owner;
        private ManageView m_ManageView;
        public NoticeHandle(Form from, ManageView Manage)
        {
            m_Owner = from;
            m_ManageView = Manage;
            // Subscribing in the constructor means notices are delivered as soon as the handler
            // exists.
            NoticeMsg.BindNotice(OnReceive);
        }

        private void OnReceive(NoticeMeta Note)
        {
            // Only System and Manual notices are handled; any other type falls through and nothing
            // is shown.
            if (Note.NoteType == NoticeType.System)
            {
                SystemNotice(Note);
                return;
            }
            if (Note.NoteType == NoticeType.Manual)
            {
                ManualNotice(Note);
                return;
            }
        }

        private void SystemNotice(NoticeMeta Note)
        {
            AlertView.ViewStyle ViewStyle = new AlertView.ViewStyle();
            ViewStyle.Show = AlertView.ShowType.Bottom;
            ViewStyle.Icon = AlertView.IconType.System;
            AlertView.Show(m_Owner, Note.Title, Note.Content, ViewStyle);
        }

        private void ManualNotice(NoticeMeta Note)
        {
            // Full shows centered and Slide at the bottom. Bar returns without a popup, and any
            // other value keeps the default position of a new ViewStyle.
            NoteShowType Show = (NoteShowType)Note.ShowType;

            AlertView.ViewStyle ViewStyle = new AlertView.ViewStyle();

            if (Show == NoteShowType.Full)
            {
                ViewStyle.Show = AlertView.ShowType.Center;
            }
            else if (Show == NoteShowType.Slide)
            {
                ViewStyle.Show = AlertView.ShowType.Bottom;
            }
            else if (Show == NoteShowType.Bar)
            {
                return;
            }

            ViewStyle.Icon = AlertView.IconType.Personal;
            ViewStyle.OnClick = OnNoticeClick;
            // The notice is passed as ClickData so OnNoticeClick receives it back as an object and
            // casts it.
            ViewStyle.ClickData = Note;
            AlertView.Show(m_Owner, Note.Title, Note.Content, ViewStyle);
        }

        private void OnNoticeClick(object Data)
        {
            NoticeMeta Notice = Data as NoticeMeta;
        }

    }
}
