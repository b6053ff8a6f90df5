// DevExpress 替身：HTML 模板的简易解析、${} 绑定、repeat 重复、逐行排版、绘制与命中（无 CSS）
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Html.StyleSheets;

namespace DevExpress.Utils.Html
{
    // 模板节点；Tag 为 null 时是文本
    internal class HtmlNode
    {
        public string Tag, Text;
        public readonly List<KeyValuePair<string, string>> Attrs = new List<KeyValuePair<string, string>>();
        public readonly List<HtmlNode> Children = new List<HtmlNode>();

        public string Attr(string Name)
        {
            foreach (var A in Attrs) if (string.Equals(A.Key, Name, StringComparison.OrdinalIgnoreCase)) return A.Value;
            return null;
        }
    }

    // 宿主提供：数据源中找不到的字段值、字段的显示文本
    internal interface IHtmlHost
    {
        bool CustomValue(string Name, out object Value);
        string DisplayText(string Name, string Text);
    }

    internal static class HtmlDoc
    {
        private static readonly HashSet<string> s_Void = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "img", "br", "input", "hr", "meta", "link" };
        private static readonly Dictionary<string, HtmlNode> s_Cache = new Dictionary<string, HtmlNode>();

        internal static int LineHeight => DxFont.Default.Height + 6;

        #region 解析
        internal static HtmlNode Parse(string Html)
        {
            Html = Html ?? "";
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(Html, out HtmlNode Root)) return Root;
                if (s_Cache.Count > 64) s_Cache.Clear();
                return s_Cache[Html] = DoParse(Html);
            }
        }

        private static HtmlNode DoParse(string S)
        {
            HtmlNode Root = new HtmlNode { Tag = "" };
            List<HtmlNode> Stack = new List<HtmlNode> { Root };
            int i = 0, n = S.Length;
            while (i < n)
            {
                HtmlNode Top = Stack[Stack.Count - 1];
                char c = i + 1 < n ? S[i + 1] : ' ';
                if (S[i] == '<' && string.CompareOrdinal(S, i, "<!--", 0, 4) == 0)
                {
                    int e = S.IndexOf("-->", i + 4, StringComparison.Ordinal);
                    i = e < 0 ? n : e + 3;
                }
                else if (S[i] == '<' && (c == '!' || c == '?'))
                {
                    int e = S.IndexOf('>', i);
                    i = e < 0 ? n : e + 1;
                }
                else if (S[i] == '<' && c == '/')
                {
                    int e = S.IndexOf('>', i);
                    if (e < 0) e = n;
                    string Name = S.Substring(i + 2, e - i - 2).Trim();
                    i = Math.Min(n, e + 1);
                    for (int k = Stack.Count - 1; k > 0; k--)
                    {
                        if (!string.Equals(Stack[k].Tag, Name, StringComparison.OrdinalIgnoreCase)) continue;
                        Stack.RemoveRange(k, Stack.Count - k);
                        break;
                    }
                }
                else if (S[i] == '<' && char.IsLetter(c))
                {
                    int j = i + 1;
                    while (j < n && (char.IsLetterOrDigit(S[j]) || S[j] == '-' || S[j] == '_' || S[j] == ':')) j++;
                    HtmlNode Node = new HtmlNode { Tag = S.Substring(i + 1, j - i - 1).ToLowerInvariant() };
                    bool Closed = false;
                    j = ParseAttrs(S, j, Node, ref Closed);
                    if (Node.Tag == "style" || Node.Tag == "script")
                    {
                        int e = Closed ? -1 : S.IndexOf("</" + Node.Tag, j, StringComparison.OrdinalIgnoreCase);
                        int g = e < 0 ? -1 : S.IndexOf('>', e);
                        i = Closed ? j : g < 0 ? n : g + 1;
                        continue;
                    }
                    Top.Children.Add(Node);
                    if (!Closed && !s_Void.Contains(Node.Tag)) Stack.Add(Node);
                    i = j;
                }
                else
                {
                    int e = S.IndexOf('<', S[i] == '<' ? i + 1 : i);
                    if (e < 0) e = n;
                    Top.Children.Add(new HtmlNode { Text = WebUtility.HtmlDecode(S.Substring(i, e - i)) });
                    i = e;
                }
            }
            return Root;
        }

        // 读属性直到 > 或 />，返回其后位置
        private static int ParseAttrs(string S, int j, HtmlNode Node, ref bool Closed)
        {
            int n = S.Length;
            while (j < n)
            {
                while (j < n && char.IsWhiteSpace(S[j])) j++;
                if (j >= n) break;
                if (S[j] == '>') return j + 1;
                if (S[j] == '/')
                {
                    j++;
                    if (j < n && S[j] == '>') { Closed = true; return j + 1; }
                    continue;
                }
                int a = j;
                while (j < n && !char.IsWhiteSpace(S[j]) && S[j] != '=' && S[j] != '>' && S[j] != '/') j++;
                if (j == a) { j++; continue; }
                string Name = S.Substring(a, j - a), Value = "";
                while (j < n && char.IsWhiteSpace(S[j])) j++;
                if (j < n && S[j] == '=')
                {
                    j++;
                    while (j < n && char.IsWhiteSpace(S[j])) j++;
                    if (j < n && (S[j] == '"' || S[j] == '\''))
                    {
                        int e = S.IndexOf(S[j], j + 1);
                        if (e < 0) e = n;
                        Value = S.Substring(j + 1, e - j - 1);
                        j = Math.Min(n, e + 1);
                    }
                    else
                    {
                        int v = j;
                        while (j < n && !char.IsWhiteSpace(S[j]) && S[j] != '>' && !(S[j] == '/' && j + 1 < n && S[j + 1] == '>')) j++;
                        Value = S.Substring(v, j - v);
                    }
                }
                Node.Attrs.Add(new KeyValuePair<string, string>(Name, WebUtility.HtmlDecode(Value)));
            }
            return j;
        }
        #endregion

        #region 绑定
        // 按模板与数据上下文生成元素树；返回的根元素本身不是模板元素
        internal static DxHtmlElement Build(string Template, object DataContext, IHtmlHost Host)
        {
            DxHtmlElement Root = new DxHtmlElement("");
            List<object> Scopes = new List<object> { Unwrap(DataContext) };
            foreach (HtmlNode Node in Parse(Template).Children) BuildNode(Node, Root, Scopes, Host);
            return Root;
        }

        private static void BuildNode(HtmlNode Node, DxHtmlElement Parent, List<object> Scopes, IHtmlHost Host)
        {
            if (Node.Tag == null)
            {
                string Text = string.Join(" ", Bind(Node.Text, Scopes, Host, true).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                if (Text.Length == 0) return;
                if (Parent.TagName.Length == 0) Parent.m_Children.Add(new DxHtmlElement("#text") { m_Text = Text });   // 模板顶层的文字自成一行
                else Parent.m_Text = Parent.m_Text.Length == 0 ? Text : Parent.m_Text + " " + Text;
                return;
            }
            string Repeat = Node.Attr("repeat");
            if (Repeat == null)
            {
                BuildElement(Node, Parent, Scopes, Host);
                return;
            }
            object List = Resolve(FieldName(Repeat) ?? Repeat.Trim(), Scopes, Host);
            if (List is DataTable) List = ((DataTable)List).DefaultView;
            if (!(List is IEnumerable) || List is string) return;
            foreach (object Item in (IEnumerable)List)
            {
                Scopes.Add(Item);
                BuildElement(Node, Parent, Scopes, Host);
                Scopes.RemoveAt(Scopes.Count - 1);
            }
        }

        private static void BuildElement(HtmlNode Node, DxHtmlElement Parent, List<object> Scopes, IHtmlHost Host)
        {
            DxHtmlElement Element = new DxHtmlElement(Node.Tag);
            foreach (var A in Node.Attrs)
            {
                if (!string.Equals(A.Key, "repeat", StringComparison.OrdinalIgnoreCase)) Element.m_Attrs[A.Key] = Bind(A.Value, Scopes, Host, false);
            }
            if (DxStyle.IsHidden(Element)) return;
            if (Node.Tag == "input")
            {
                Element.m_Field = FieldName(Node.Attr("value")) ?? Element.Attr("name");
                Element.m_Text = Element.Attr("value") ?? "";
            }
            Element.ParentElement = Parent.TagName.Length == 0 ? null : Parent;
            Parent.m_Children.Add(Element);
            foreach (HtmlNode Child in Node.Children) BuildNode(Child, Element, Scopes, Host);
        }

        // "${Name}" 中的字段名
        private static string FieldName(string Text)
        {
            if (Text == null) return null;
            int s = Text.IndexOf("${", StringComparison.Ordinal);
            int e = s < 0 ? -1 : Text.IndexOf('}', s + 2);
            return e < 0 ? null : Text.Substring(s + 2, e - s - 2).Split(':')[0].Trim();
        }

        // 替换 ${Name} 或 ${Name:格式}；显示文本事件只用于正文，属性（id、slot）保持原值
        private static string Bind(string Text, List<object> Scopes, IHtmlHost Host, bool Display)
        {
            if (Text.IndexOf("${", StringComparison.Ordinal) < 0) return Text;
            StringBuilder Result = new StringBuilder();
            int i = 0;
            while (true)
            {
                int s = Text.IndexOf("${", i, StringComparison.Ordinal);
                int e = s < 0 ? -1 : Text.IndexOf('}', s + 2);
                if (e < 0) break;
                Result.Append(Text, i, s - i);
                string Name = Text.Substring(s + 2, e - s - 2).Trim(), Format = null;
                int c = Name.IndexOf(':');
                if (c >= 0) { Format = Name.Substring(c + 1); Name = Name.Substring(0, c).Trim(); }
                object Value = Resolve(Name, Scopes, Host);
                Result.Append(Host == null || !Display ? ToText(Value, Format) : Host.DisplayText(Name, ToText(Value, Format)));
                i = e + 1;
            }
            return Result.Append(Text, i, Text.Length - i).ToString();
        }

        private static string ToText(object Value, string Format)
        {
            if (Value == null || Value is DBNull) return "";
            try { return Format == null ? Convert.ToString(Value) : string.Format("{0:" + Format + "}", Value); }
            catch (FormatException) { return Convert.ToString(Value); }
        }

        // 由内向外在各层数据中找字段，都没有时问宿主；"!字段" 为布尔值取反
        private static object Resolve(string Name, List<object> Scopes, IHtmlHost Host)
        {
            if (Name.StartsWith("!")) return !(Resolve(Name.Substring(1), Scopes, Host) is true);
            for (int k = Scopes.Count - 1; k >= 0; k--)
            {
                if (TryGet(Scopes[k], Name, out object Value)) return Value;
            }
            return Host != null && Host.CustomValue(Name, out object Custom) ? Custom : null;
        }
        #endregion

        #region 数据读写
        // BindingSource 取当前项，表/列表取第一行
        internal static object Unwrap(object Data)
        {
            if (Data is BindingSource Source) return Source.Count > 0 ? Source.Current : Source.DataSource is IEnumerable ? null : Source.DataSource;
            if (Data is DataTable Table) Data = Table.DefaultView;
            if (Data is IList List && !(Data is Array)) return List.Count > 0 ? List[0] : null;
            return Data;
        }

        internal static bool TryGet(object Data, string Path, out object Value)
        {
            Value = Data;
            foreach (string Name in Path.Split('.'))
            {
                if (Value is DataRowView View) Value = View.Row;
                if (Value == null) return false;
                if (Value is DataRow Row)
                {
                    if (!Row.Table.Columns.Contains(Name)) return false;
                    Value = Row[Name];
                }
                else if (Value is IDictionary Map)
                {
                    if (!Map.Contains(Name)) return false;
                    Value = Map[Name];
                }
                else
                {
                    PropertyInfo Prop = FindProp(Value.GetType(), Name);
                    if (Prop == null) return false;
                    Value = Prop.GetValue(Value, null);
                }
            }
            return true;
        }

        internal static bool TrySet(object Data, string Name, object Value)
        {
            if (Data is DataRowView View) Data = View.Row;
            try
            {
                if (Data is DataRow Row)
                {
                    if (!Row.Table.Columns.Contains(Name)) return false;
                    Row[Name] = Value ?? DBNull.Value;
                    return true;
                }
                PropertyInfo Prop = Data == null ? null : FindProp(Data.GetType(), Name);
                if (Prop == null || !Prop.CanWrite) return false;
                Type Type = Nullable.GetUnderlyingType(Prop.PropertyType) ?? Prop.PropertyType;
                if (Value is string Text && Type != typeof(string))
                {
                    Value = Type == typeof(bool) && (Text == "1" || Text == "0") ? Text == "1" : TypeDescriptor.GetConverter(Type).ConvertFromString(Text);
                }
                else if (Value != null && !Type.IsInstanceOfType(Value))
                {
                    Value = Convert.ChangeType(Value, Type, CultureInfo.CurrentCulture);
                }
                Prop.SetValue(Data, Value, null);
                return true;
            }
            catch (Exception) { return false; }
        }

        private static PropertyInfo FindProp(Type Type, string Name)
        {
            PropertyInfo Found = null;
            foreach (PropertyInfo Prop in Type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (Prop.GetIndexParameters().Length > 0) continue;
                if (Prop.Name == Name) return Prop;
                if (Found == null && string.Equals(Prop.Name, Name, StringComparison.OrdinalIgnoreCase)) Found = Prop;
            }
            return Found;
        }
        #endregion

        #region 排版、绘制、命中
        // 有文本的元素各占一行，自上而下；无文本但有 id/slot 的叶子也占一行以便点击。返回底部
        internal static int Layout(DxHtmlElement Element, int X, int Y, int Width)
        {
            // Placement comes only from this stacking, an 8-pixel indent below X 80 and 8-pixel
            // gaps between inline elements. CSS sizes, margins, padding and flex rules, which
            // DevExpress uses to place template elements, are not applied.
            int Top = Y, Indent = Element.TagName.Length == 0 || X >= 80 ? 0 : 8;
            bool Own = Element.m_Text.Length > 0;
            if (Own) Y += LineHeight;
            int LineX = -1, LineTop = 0, Left = X + Indent, Right = X + Width, MaxRight = Right;
            foreach (DxHtmlElement Child in Element.m_Children)
            {
                if (Child.TagName != "span" && Child.TagName != "input")
                {
                    LineX = -1;
                    Y = Layout(Child, Left, Y, Width - Indent);
                    MaxRight = Math.Max(MaxRight, Child.AbsoluteBounds.Right);
                    continue;
                }
                // 行内元素（span、input）同一行从左到右排，排不下换行
                if (LineX < 0) { LineX = Left; LineTop = Y; Y += LineHeight; }
                int End = Inline(Child, LineX, LineTop);
                if (End > Right && LineX > Left)
                {
                    LineTop = Y;
                    Y += LineHeight;
                    End = Inline(Child, Left, LineTop);
                }
                LineX = End + 8;
                MaxRight = Math.Max(MaxRight, End);
            }
            if (Y == Top && Element.TagName.Length > 0 && (Element.Id.Length > 0 || Element.Slot.Length > 0 || Element.TagName == "img" || Element.TagName == "input"))
            {
                string Src = Element.Attr("src");
                // An img shows its id, slot or src as bracketed text, where DevExpress would draw
                // the picture.
                Element.m_Text = "[" + (Element.Id.Length > 0 ? Element.Id : Element.Slot.Length > 0 ? Element.Slot : Src ?? Element.TagName) + "]";
                Own = true;
                Y += LineHeight;
            }
            Element.m_Line = Own ? new Rectangle(X, Top, Width, LineHeight) : Rectangle.Empty;
            Element.AbsoluteBounds = Y > Top ? new Rectangle(X, Top, MaxRight - X, Y - Top) : Rectangle.Empty;   //含排出右边的行内元素
            return Y;
        }

        // 排一个行内元素及其行内子元素，返回其右端
        private static int Inline(DxHtmlElement Element, int X, int Y)
        {
            int Start = X;
            if (Element.m_Text.Length == 0 && Element.m_Children.Count == 0) Element.m_Text = "[" + (Element.Id.Length > 0 ? Element.Id : Element.TagName) + "]";
            Element.m_Line = Rectangle.Empty;
            if (Element.m_Text.Length > 0)
            {
                int Width = Math.Max(TextRenderer.MeasureText(Element.m_Text, DxFont.Default).Width + 4, Element.TagName == "input" ? 160 : 0);
                Element.m_Line = new Rectangle(X, Y, Width, LineHeight);
                X += Width;
            }
            foreach (DxHtmlElement Child in Element.m_Children) X = Inline(Child, X, Y);
            Element.AbsoluteBounds = new Rectangle(Start, Y, X - Start, LineHeight);
            return X;
        }

        internal static void Paint(Graphics Graph, DxHtmlElement Root, Color ForeColor)
        {
            using (SolidBrush Brush = new SolidBrush(ForeColor))
            using (StringFormat Format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center })
            {
                Draw(Graph, Root, Brush, Format);
            }
        }

        private static void Draw(Graphics Graph, DxHtmlElement Element, Brush Brush, StringFormat Format)
        {
            // Each line is drawn in DxFont.Default with the single brush and cut with an ellipsis.
            // The colors, fonts, backgrounds and borders that DevExpress takes from CSS are not
            // painted.
            if (!Element.m_Line.IsEmpty) Graph.DrawString(Element.m_Text, DxFont.Default, Brush, Element.m_Line, Format);
            foreach (DxHtmlElement Child in Element.m_Children) Draw(Graph, Child, Brush, Format);
        }

        // 点下位置最内层的元素；落在空白处为 null
        internal static DxHtmlElement HitTest(DxHtmlElement Element, Point Point)
        {
            foreach (DxHtmlElement Child in Element.m_Children)
            {
                if (Child.AbsoluteBounds.Contains(Point)) return HitTest(Child, Point) ?? Child;
            }
            return Element.TagName.Length == 0 ? null : Element;
        }

        internal static DxHtmlElement Find(DxHtmlElement Element, Predicate<DxHtmlElement> Match)
        {
            foreach (DxHtmlElement Child in Element.m_Children)
            {
                if (Match(Child)) return Child;
                DxHtmlElement Found = Find(Child, Match);
                if (Found != null) return Found;
            }
            return null;
        }
        #endregion
    }
}

namespace DevExpress.Utils.Html.StyleSheets
{
    // 不做 CSS；只认 hidden 属性与行内 display:none
    internal static class DxStyle
    {
        internal static bool IsHidden(DxHtmlElement Element)
        {
            string Hidden = Element.Attr("hidden");
            if (Hidden != null && !string.Equals(Hidden, "false", StringComparison.OrdinalIgnoreCase) && Hidden != "0") return true;
            string Style = Element.Attr("style");
            return Style != null && Style.Replace(" ", "").IndexOf("display:none", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
