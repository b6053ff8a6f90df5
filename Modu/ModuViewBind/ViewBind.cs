using ModuBase;

namespace ModuViewBind
{
    // 视图定义：按行排列的字段、分组与页签
    public class ViewBind
    {
        public class LineMeta
        {
            public ViewStyle Style;
            public FieldBind[] Fields;
            public ViewBind[] Group;
            public ViewBind[] Tabbed;
        }

        public string Title = "";
        public string Kay = "";
        public vector<LineMeta> LineList = new vector<LineMeta>();

        public ViewBind()
        {
        }

        public ViewBind(string Title)
        {
            this.Title = Title;
        }

        public ViewBind(string Title, string Kay)
        {
            this.Title = Title;
            this.Kay = Kay;
        }

        public void AddField(params FieldBind[] Fields)
        {
            LineList.Add(new LineMeta() { Fields = Fields });
        }

        public void AddField(ViewStyle Style, params FieldBind[] Fields)
        {
            LineList.Add(new LineMeta() { Style = Style, Fields = Fields });
        }

        public void AddGroupField(ViewStyle Style, params ViewBind[] Views)
        {
            LineList.Add(new LineMeta() { Style = Style, Group = Views });
        }

        public void AddTabbedField(params ViewBind[] Views)
        {
            LineList.Add(new LineMeta() { Style = new ViewStyle() { FillHeight = true }, Tabbed = Views });
        }
    }
}
