/*
 * Records which assembly and page name to load a page from dynamically, plus a template that
 * defaults to "default".
 */
using System.Windows.Forms;
using System.Reflection;
using ModuBase;
using ModuControl;

namespace TorteRia {
    /// <summary>
    /// 动态加载页面的方式
    /// </summary>
    public class HtmlExtendParam {
        public string Name;
        public Assembly Assem;
        public string Template = "default";
        public HtmlExtendParam(object Object) {
            Assem = Object.GetType().Assembly;
            // Takes the last '.'-separated segment of the object's string form, for example
            // "A.B.View" gives "View".
            Name = sys.separ(Object.ToString(), '.', 0).GetLast();
        }
        public HtmlExtendParam(object Object, string Template) {
            Assem = Object.GetType().Assembly;
            Name = sys.separ(Object.ToString(), '.', 0).GetLast();
            this.Template = Template;
        }
    }
}
