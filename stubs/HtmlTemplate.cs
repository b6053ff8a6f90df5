// DevExpress 替身：HTML 模板、元素与元素鼠标事件
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Html
{
    // 模板文本与样式；改动时通知宿主重绘
    public class HtmlTemplate
    {
        private string m_Template = "", m_Styles = "";
        internal event Action Changed;

        public string Template { get => m_Template; set { m_Template = value ?? ""; Changed?.Invoke(); } }
        /// <summary>
        /// The style text is stored and reported through Changed, but HtmlDoc never reads it,
        /// whereas DevExpress applies it as CSS to the template.
        /// </summary>
        public string Styles { get => m_Styles; set { m_Styles = value ?? ""; Changed?.Invoke(); } }

        public void Set(string Html, string Styles)
        {
            m_Template = Html ?? "";
            m_Styles = Styles ?? "";
            Changed?.Invoke();
        }
    }

    // 绑定后的元素：id、slot、上级、在控件中的位置
    public class DxHtmlElement
    {
        internal readonly string TagName;
        internal readonly Dictionary<string, string> m_Attrs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<DxHtmlElement> m_Children = new List<DxHtmlElement>();
        internal string m_Text = "", m_Field;
        internal Rectangle m_Line;

        internal DxHtmlElement(string Tag) { TagName = Tag; }
        internal string Attr(string Name) => m_Attrs.TryGetValue(Name, out string Value) ? Value : null;

        public string Id => Attr("id") ?? "";
        public string Slot => Attr("slot") ?? "";
        public DxHtmlElement ParentElement { get; internal set; }
        public Rectangle AbsoluteBounds { get; internal set; }
    }

    public class DxHtmlElementMouseEventArgs : EventArgs
    {
        internal DxHtmlElementMouseEventArgs(DxHtmlElement Element, Rectangle Bounds)
        {
            this.Element = Element;
            this.Bounds = Bounds;
        }

        public DxHtmlElement Element { get; }
        public Rectangle Bounds { get; }
    }

    public delegate void DxHtmlElementMouseEventHandler(object sender, DxHtmlElementMouseEventArgs e);
}
