/*
 * One notice row; NoteID is the mark NoticeMsg polls from.
 */
using ModuBase;

namespace ModuNotice
{
    // 通知：Note_Notice 的一行
    public class NoticeMeta : BaseMeta
    {
        public int NoteID { get; set; }
        public NoticeType NoteType { get; set; }
        public int ShowType { get; set; }
        public string Title { get; set; } = "";
        public string Content { get; set; } = "";
    }
}
