/*
 * Turns raw column values into display text according to a per-column rule. Each Set… method
 * stores one DisplayMeta per column, holding a lookup table, a delegate or an interface.
 * GetDisplayText, called by derived classes, picks the branch that matches the stored type.
 * Columns with no rule give null.
 */
using System.Windows.Forms;
using ModuBase;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils.Html;
using ModuControl;

namespace TorteRia {
    /// <summary>
    /// 列导向定义
    /// </summary>
    public abstract class HtmlFormatBase {
        /// <summary>
        /// 显示类型
        /// </summary>
        private enum DisplayType {
            /// <summary>
            /// 选择对应枚举
            /// </summary>
            ComboBox,
            /// <summary>
            /// 选中逗号分割
            /// </summary>
            ComboChecked,
            /// <summary>
            /// 图片枚举
            /// </summary>
            ComboImage,
            /// <summary>
            /// 时间可空
            /// </summary>
            DateTimeNull,
            /// <summary>
            /// 调用委托
            /// </summary>
            Delegate,
            /// <summary>
            /// 选中逗号分割
            /// </summary>
            ComboMany,
            /// <summary>
            /// 调用接口
            /// </summary>
            Interface,
        }
        /// <summary>
        /// 显示内容的定义
        /// </summary>
        private class DisplayMeta {
            /// <summary>
            /// 显示类型
            /// </summary>
            public DisplayType Type;
            /// <summary>
            /// 显示数据
            /// </summary>
            public smap Data;
            /// <summary>
            /// 调用方法
            /// </summary>
            public DelegateDisplayCall DisplayCall;
            /// <summary>
            /// 调用接口
            /// </summary>
            public BaseOperaDisplay DisplayInter;
        }
        /// <summary>
        /// 显示的列和值的对应
        /// </summary>
        private map<string, DisplayMeta> m_DisplayMap = new map<string, DisplayMeta>();
        /// <summary>
        /// 显示委托调用
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public delegate string DelegateDisplayCall(string Column, string Value);

        /// <summary>
        /// 设置一个列的数据元对应
        /// </summary>
        /// <param name="Column"></param>
        public void SetDisplay(string Column, smap Item) {
            // Each setter stores a new DisplayMeta for the column, so only the fields its type
            // needs are filled, and the last setter called decides the column's rule.
            m_DisplayMap[Column] = new DisplayMeta() { Type = DisplayType.ComboBox, Data = Item };
        }
        /// <summary>
        /// 设置一个列的多选数据元对应
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Item"></param>
        public void SetManyDisplay(string Column, smap Item) {
            m_DisplayMap[Column] = new DisplayMeta() { Type = DisplayType.ComboMany, Data = Item };
        }
        /// <summary>
        /// 设置一个列的复选数据元对应
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Item"></param>
        public void SetCheckedDisplay(string Column, smap Item) {
            m_DisplayMap[Column] = new DisplayMeta() { Type = DisplayType.ComboChecked, Data = Item };
        }
        /// <summary>
        /// 设置一个列的控制空占位符
        /// </summary>
        /// <param name="Column"></param>
        public void SetTimeNull(string Column) {
            // No Data is set, because the DateTimeNull branch never reads Info.
            m_DisplayMap[Column] = new DisplayMeta() { Type = DisplayType.DateTimeNull };
        }
        /// <summary>
        /// 设置一个列的调试接口
        /// </summary>
        /// <param name="Column"></param>
        public void SetDisplayCall(string Column, DelegateDisplayCall Call) {
            m_DisplayMap[Column] = new DisplayMeta() { Type = DisplayType.Delegate, DisplayCall = Call };
        }
        /// <summary>
        /// 设置一个列的调试接口
        /// </summary>
        /// <param name="Column"></param>
        public void SetDisplayInter(string Column, BaseOperaDisplay Inter) {
            m_DisplayMap[Column] = new DisplayMeta() { Type = DisplayType.Interface, DisplayInter = Inter };
        }
        /// <summary>
        /// 获得数据文本
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Text"></param>
        /// <returns></returns>
        protected string GetDisplayText(string Column, string Text) {
            // An unconfigured column gives null rather than the original text.
            if(!m_DisplayMap.find(Column))
                return null;
            var Meta = m_DisplayMap[Column];
            smap Info = Meta.Data;
            if(Meta.Type == DisplayType.ComboBox) {
                // A value missing from the lookup gives null, not the raw value.
                if(!Info.find(Text))
                    return null;
                return Info[Text];
            }else if(Meta.Type == DisplayType.ComboChecked || Meta.Type == DisplayType.ComboMany) {
                // Text is split on commas and each part is mapped and re-joined with commas. With
                // Info {"1":"Red","2":"Blue"}, "1,2" becomes "Red,Blue". In "1, 3" the part " 3"
                // is trimmed to "3", which is not found, so the untrimmed " 3" is kept, giving
                // "Red, 3".
                var Value = "";
                vstring Data = sys.separ(Text, ',', 0);
                foreach(var Item in Data.each()) {
                    var s = Item.Trim();
                    if(Value != "")
                        Value += ",";
                    if(Info.find(s)) {
                        Value += Info[s];
                    } else {
                        Value += Item;
                    }
                }
                return Value;
            }else if(Meta.Type == DisplayType.DateTimeNull) {
                // This exact timestamp string is treated as an empty date and shown blank; any
                // other text passes through unchanged.
                if(Text == "1900-01-01 00:00:00")
                    return "";
                return Text;
            }else if(Meta.Type == DisplayType.Delegate) {
                return Meta.DisplayCall(Column, Text);
            }else if(Meta.Type == DisplayType.Interface) {
                return Meta.DisplayInter.GetText(Column, Text);
            }
            // Reached by ComboImage, which no setter assigns, so it also gives null.
            return null;
        }
    }
}
