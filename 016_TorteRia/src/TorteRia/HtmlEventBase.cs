/*
 * Routes mouse clicks on HTML elements to handlers registered by element ID. OnElementMouseClick
 * first walks up from the clicked element to the nearest ancestor that has an ID. It then calls
 * the handler registered under that ID, or the "AllEvent" handler if that ID has none, and after
 * that calls every extended handler. Each call gets a freshly built HtmlEventArgs, which the
 * derived class completes through UpEventData.
 */
using System;
using System.Drawing;
using ModuBase;
using DevExpress.Utils.Html;
using ModuControl;
using System.Windows.Forms;

namespace TorteRia {
    /// <summary>
    /// 事件位置对象
    /// </summary>
    public class HtmlEventArgs {
        /// <summary>
        /// 当前行
        /// </summary>
        public int Row;
        /// <summary>
        /// 行ID
        /// </summary>
        public string ID;
        /// <summary>
        /// 当前标签
        /// </summary>
        public string Slot;
        /// <summary>
        /// 元素数据
        /// </summary>
        public smap Info;
        /// <summary>
        /// 元素数据收集器
        /// </summary>
        public BaseMeta Meta;
        /// <summary>
        /// 事件边界
        /// </summary>
        public Rectangle Bounds;
        /// <summary>
        /// Size of the element's AbsoluteBounds, while Bounds holds the event rectangle, converted
        /// to screen coordinates when a control exists.
        /// </summary>
        public int Width;
        public int Height;
    }

    /// <summary>
    /// Html模块事件引用
    /// </summary>
    public abstract class HtmlEventBase {
        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Event"></param>
        public delegate void DelegateClick(string ID, HtmlEventArgs Event);
        /// <summary>
        /// 点击的元素和调用的对应数据池
        /// </summary>
        private map<string, DelegateClick> m_ClickMap = new map<string, DelegateClick>();
        /// <summary>
        /// 额外的事件
        /// </summary>
        private vector<DelegateClick> m_ExtendClick = new vector<DelegateClick>();
        /// <summary>
        /// 上级向下发送事件信息
        /// </summary>
        /// <param name="e"></param>
        protected abstract void UpEventData(DxHtmlElementMouseEventArgs e, HtmlEventArgs Event);
        /// <summary>
        /// 获取控件
        /// </summary>
        /// <returns></returns>
        protected abstract Control GetControl();
        /// <summary>
        /// 生成事件参数
        /// </summary>
        /// <param name="e"></param>
        /// <param name="Element"></param>
        /// <returns></returns>
        private HtmlEventArgs NewEventArgs(DxHtmlElementMouseEventArgs e, DxHtmlElement Element) {
            // Only ID, Slot, Bounds, Width and Height are set here; Row, Info and Meta are left
            // for the derived class's UpEventData to fill.
            var t = new HtmlEventArgs();
            t.ID = Element.Id;
            t.Slot = Element.Slot;
            var Control = GetControl();
            // Without a control there is nothing to convert against, so the bounds stay in the
            // control's client coordinates.
            if(Control == null)
                t.Bounds = e.Bounds;
            else
                t.Bounds = Control.RectangleToScreen(e.Bounds);
            t.Width = Element.AbsoluteBounds.Width;
            t.Height = Element.AbsoluteBounds.Height;
            UpEventData(e, t);
            return t;
        }
        /// <summary>
        /// 获取有标识的点击元素
        /// </summary>
        /// <param name="Element"></param>
        /// <returns></returns>
        private DxHtmlElement GetClickElement(DxHtmlElement Element) {
            // Recursion stops at the first element with an ID, at the root, or at an element that
            // is its own parent, which would otherwise loop forever.
            if(!sys.IsNullOrEmpty(Element.Id))
                return Element;
            if(Element.ParentElement == null)
                return Element;
            if(Element.ParentElement == Element)
                return Element;  //如果上级和本级是一个
            else
                return GetClickElement(Element.ParentElement);
        }
        /// <summary>
        /// 界面对象的点击事件
        /// </summary>
        protected void OnElementMouseClick(object sender, DxHtmlElementMouseEventArgs e) {
            // If no element up the chain has an ID, the root is returned, so the originally
            // clicked element is used instead.
            DxHtmlElement Element = GetClickElement(e.Element);
            if(sys.IsNullOrEmpty(Element.Id))
                Element = e.Element;
            string s = Element.Id;
            // A specific handler takes priority, and "AllEvent" is only a fallback for IDs with no
            // handler of their own; it is not called in addition.
            if(!m_ClickMap.find(s)) {
                if(m_ClickMap.find("AllEvent")) {
                    m_ClickMap["AllEvent"].Invoke(s, NewEventArgs(e, Element));
                }
            } else {
                var Method = m_ClickMap[s];
                Method(s, NewEventArgs(e, Element));
            }
            // Extended handlers run on every click, whether or not a mapped handler ran, and each
            // one gets its own args object.
            foreach(var Method in m_ExtendClick.each()) {
                Method(s, NewEventArgs(e, Element));
            }
        }
        /// <summary>
        /// 添加元素点击事件
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="Call"></param>
        public void AddClick(string ID, DelegateClick Call) {
            m_ClickMap.Add(ID, Call);
        }
        /// <summary>
        /// 添加元素点击事件
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Call"></param>
        public void AddClick(vstring ID, DelegateClick Call) {
            // Registers the same handler under each ID in the list.
            foreach(var kay in ID.each()) {
                m_ClickMap.Add(kay, Call);
            }
        }
        /// <summary>
        /// 添加通用点击事件
        /// </summary>
        /// <param name="Call"></param>
        public void AddClick(DelegateClick Call) {
            // Uses the reserved key "AllEvent" that OnElementMouseClick checks when an ID has no
            // handler.
            m_ClickMap.Add("AllEvent", Call);
        }
        /// <summary>
        /// 添加扩展事件
        /// </summary>
        /// <param name="Call"></param>
        public void AddExtendEvent(DelegateClick Call) {
            m_ExtendClick.Add(Call);
        }
    }
}
