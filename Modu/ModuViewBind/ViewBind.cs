using System;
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

        // 限制显示：Kays 只在 Field 的值为 Values 之一时显示
        public class LimitMeta
        {
            public vstring Kays;
            public string Field;
            public vstring Values;
        }

        public string Title = "";
        public string Kay = "";
        public vector<LineMeta> LineList = new vector<LineMeta>();
        public vstring HiddenList = new vstring();                  //隐藏字段
        public vector<LimitMeta> LimitList = new vector<LimitMeta>();
        public string ColumnView = "";                              //列表显示的字段
        public string NoNull = "";                                  //不能为空的字段
        public Action<LayoutBind> TabPageSelected = null;           //所在页签选中时回调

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

        // 并排的分组，等分宽度、占满高度
        public void AddGroupField(params ViewBind[] Views)
        {
            AddGroupField(new ViewStyle() { FillHeight = true }, Views);
        }

        public void AddTabbedField(params ViewBind[] Views)
        {
            LineList.Add(new LineMeta() { Style = new ViewStyle() { FillHeight = true }, Tabbed = Views });
        }

        public void AddTabbedField(ViewStyle Style, vector<ViewBind> Views)
        {
            LineList.Add(new LineMeta() { Style = Style, Tabbed = Views.ToArray() });
        }
    
        public void AddHidden(string Kay)
        {
            HiddenList.Add(Kay);
        }

        public void SetColumnView(string Kays)
        {
            ColumnView = Kays;
        }

        public void SetNoNull(string Kays)
        {
            NoNull = Kays;
        }

        // Values 为枚举或文本
        public void SetLimitShow(string Kays, string Field, params object[] Values)
        {
            vstring List = new vstring();
            foreach (object Value in Values) List.Add(BaseExtend.ToStr(Value));
            LimitList.Add(new LimitMeta() { Kays = sys.separ(Kays, ','), Field = Field, Values = List });
        }

        public void SetStyle(string Kay, FieldStyle Style)
        {
            FieldBind Field = FindField(Kay);
            if (Field != null) Field.Style = Style;
        }

        public void SetTabPageSelectedCall(Action<LayoutBind> Call)
        {
            TabPageSelected = Call;
        }

        // 列表列：字段键 → 标题
        public smap GetColumnView()
        {
            return sys.separ(ColumnView, ',').Tosmap(s => s, s => FindField(s) == null ? s : FindField(s).Name);
        }

        // 本视图各行的字段（不含分组与页签）
        public vector<FieldBind> GetFieldList()
        {
            vector<FieldBind> Result = new vector<FieldBind>();
            foreach (LineMeta Line in LineList.each())
            {
                foreach (FieldBind Field in Line.Fields ?? new FieldBind[0]) if (Field != null) Result.Add(Field);
            }
            return Result;
        }

        // 按键找字段（含分组与页签）
        public FieldBind FindField(string Kay)
        {
            foreach (LineMeta Line in LineList.each())
            {
                foreach (FieldBind Field in Line.Fields ?? new FieldBind[0]) if (Field != null && Field.Kay == Kay) return Field;
                foreach (ViewBind View in Line.Group ?? Line.Tabbed ?? new ViewBind[0])
                {
                    FieldBind Field = View.FindField(Kay);
                    if (Field != null) return Field;
                }
            }
            return null;
        }
    }
}
