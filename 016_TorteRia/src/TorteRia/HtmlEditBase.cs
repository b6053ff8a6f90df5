/*
 * Builds DevExpress repository editor items, each named by a key string, and passes them to a
 * subclass through AddRepository; where and how they are stored is left to that subclass. Each Set
 * method creates one item, sets its Name to the key, removes its border and stores it. Only the
 * single-line, password and memo editors also take an HtmlEditStyle, whose fields set appearance,
 * read-only state and event callbacks. The callbacks pass the item's Name, so one handler can
 * serve many fields. SetItemData finds an item again through GetRepository, so it only has an
 * effect after the matching Set method has stored that key.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.Utils.Html;
using ModuBase;
using ModuData;

namespace TorteRia {
    /// <summary>
    /// HTML编辑框的样式
    /// </summary>
    public class HtmlEditStyle {
        /// <summary>
        /// 数据为空时显示
        /// </summary>
        public string NullText = "";
        /// <summary>
        /// 默认值
        /// </summary>
        public string DefaultValue = "";
        /// <summary>
        /// 编辑框只读
        /// </summary>
        public bool Readonly = false;
        /// <summary>
        /// 单元格正中显示
        /// </summary>
        public bool TextCenter = false;
        /// <summary>
        /// 单元格右对齐
        /// </summary>
        public bool TextRight = false;
        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize = 0;
        /// <summary>
        /// 字体加粗
        /// </summary>
        public bool FontBold = false;
        /// <summary>
        /// 关闭输入法
        /// </summary>
        public bool ImeDisable = false;
        /// <summary>
        /// 输入法中英切换状态
        /// </summary>
        public bool ImeClose = false;
        /// <summary>
        /// 输入法中域切换状态
        /// </summary>
        public bool ImeOn = false;
        /// <summary>
        /// 键盘按下时
        /// </summary>
        public DelegateKeyDownEvent OnKeyDown = null;
        /// <summary>
        /// 委托键盘按下事件
        /// </summary>
        /// <param name="Kay"></param>
        /// <param name="Value"></param>
        /// <param name="KeyCode"></param>
        public delegate void DelegateKeyDownEvent(string Kay, string Value, Keys KeyCode);
        /// <summary>
        /// 内容改变的处理
        /// </summary>
        public DelegateChangedEvent OnChanged = null;
        /// <summary>
        /// 委托内容改变事件
        /// </summary>
        /// <param name="Kay"></param>
        /// <param name="Value"></param>
        public delegate void DelegateChangedEvent(string Kay, string Value);
        /// <summary>
        /// 获取数据的处理
        /// </summary>
        public DelegateEnterEvent OnEnter = null;
        /// <summary>
        /// 委托进入控件事件
        /// </summary>
        /// <param name="Kay"></param>
        public delegate void DelegateEnterEvent(string Kay);
    }
    /// <summary>
    /// HTML编辑模块的接口
    /// </summary>
    public abstract class HtmlEditBase {
        /// <summary>
        /// 存储Repository
        /// </summary>
        /// <param name="Edit"></param>
        protected abstract void AddRepository(RepositoryItem Edit);
        /// <summary>
        /// 获取存储文件
        /// </summary>
        /// <param name="Kay"></param>
        /// <returns></returns>
        protected abstract RepositoryItem GetRepository(string Kay);
        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="Style"></param>
        private void SetStyle(RepositoryItem Edit, HtmlEditStyle Style) {
            // With no style, the item keeps its defaults, including ReadOnly.
            if(Style == null)
                return;
            // The `is` check also accepts item types derived from the text editor. The grey prompt
            // is shown only when NullText is not empty.
            if(Edit is RepositoryItemTextEdit) {
                if(!sys.IsNullOrEmpty(Style.NullText)) {
                    (Edit as RepositoryItemTextEdit).NullValuePrompt = Style.NullText;
                    (Edit as RepositoryItemTextEdit).NullValuePromptForeColor = ColorTranslator.FromHtml("#787878");
                }
            }
            if(Style.TextCenter) {
                Edit.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
                Edit.Appearance.Options.UseTextOptions = true;
            }
            // This runs after the centring step, so if TextCenter and TextRight are both true, the
            // text ends up right-aligned (Far).
            if(Style.TextRight) {
                Edit.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                Edit.Appearance.Options.UseTextOptions = true;
            }
            // A size of 0 or less keeps the current font. A size of 12 gives 12-point Tahoma.
            if(Style.FontSize > 0) {
                Edit.Appearance.Font = new Font("Tahoma", Style.FontSize);
            }
            // Bold is built on whatever font is set at this point, so it follows FontSize when
            // both are given. Otherwise it bolds the item's existing appearance font.
            if(Style.FontBold) {
                Edit.Appearance.Font = new Font(Edit.Appearance.Font, FontStyle.Bold);
            }
            if(Style.OnChanged != null) {
                // The handler captures Edit, so the key reported is the item's Name, not the
                // sender's.
                Edit.EditValueChanged += (sender, e) => {
                    if(sender is DevExpress.XtraEditors.BaseEdit) {
                        // Appending "" turns a null EditValue into an empty string, so the
                        // callback never receives null.
                        Style.OnChanged(Edit.Name, (sender as DevExpress.XtraEditors.BaseEdit).EditValue + "");
                    }
                };
            }
            if(Style.OnKeyDown != null) {
                Edit.KeyDown += (sender, e) => {
                    // The Value argument is always empty here. Only the key and the pressed key
                    // code are useful.
                    Style.OnKeyDown(Edit.Name, "", e.KeyCode);
                };
            }
            if(Style.OnEnter != null) {
                Edit.Enter += (sender, e) => {
                    Style.OnEnter(Edit.Name);
                };
            }
            // ReadOnly is assigned unconditionally, so any style passed in sets it, false
            // included.
            Edit.ReadOnly = Style.Readonly;
        }
        /// <summary>
        /// 设置单行文本编辑器
        /// </summary>
        public void SetEdit(string Kay, HtmlEditStyle Style = null) {
            var Edit = new RepositoryItemTextEdit();
            Edit.Name = Kay;
            // With AutoHeight off, the editor's height is not computed from its font.
            Edit.AutoHeight = false;
            Edit.BorderStyle = BorderStyles.NoBorder;
            SetStyle(Edit, Style);
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置密码编辑器
        /// </summary>
        public void SetPass(string Kay, HtmlEditStyle Style = null) {
            var Edit = new RepositoryItemTextEdit();
            Edit.Name = Kay;
            Edit.AutoHeight = false;
            // Each typed character is shown as '*'. The stored EditValue is the real text.
            Edit.PasswordChar = '*';
            Edit.BorderStyle = BorderStyles.NoBorder;
            SetStyle(Edit, Style);
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置多行文本编辑器
        /// </summary>
        public void SetMemoEdit(string Kay, HtmlEditStyle Style = null) {
            var Edit = new RepositoryItemMemoEdit();
            Edit.Name = Kay;
            Edit.AutoHeight = false;
            Edit.BorderStyle = BorderStyles.NoBorder;
            SetStyle(Edit, Style);
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置下拉文本编辑器
        /// </summary>
        /// <param name="Kay"></param>
        /// <param name="Data"></param>
        public void SetMRUEdit(string Kay, vstring Data) {
            // No HtmlEditStyle is applied, so this item gets no prompt, alignment or callbacks.
            var Edit = new RepositoryItemMRUEdit();
            Edit.Name = Kay;
            Edit.Items.AddRange(Data.ToArray());
            // Users cannot delete entries from the suggestion list, so it keeps the items given in
            // Data.
            Edit.AllowRemoveMRUItems = false;
            Edit.BorderStyle = BorderStyles.NoBorder;
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置颜色编辑器
        /// </summary>
        public void SetColor(string Kay) {
            var Edit = new RepositoryItemColorEdit();
            Edit.Name = Kay;
            Edit.BorderStyle = BorderStyles.NoBorder;
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置日期编辑器
        /// </summary>
        /// <param name="Kay"></param>
        public void SetDate(string Kay) {
            var Edit = new RepositoryItemDateEdit();
            Edit.Name = Kay;
            // Display and editing both use year-month-day, for example 2-digit month and day with
            // dashes. The "d" mask then limits typed input to a short date.
            Edit.DisplayFormat.FormatString = "yyyy-MM-dd";
            Edit.EditFormat.FormatString = "yyyy-MM-dd";
            Edit.Mask.EditMask = "d";
            Edit.BorderStyle = BorderStyles.NoBorder;
            AddRepository(Edit);
        }
        /// <summary>
        /// 触摸式日期编辑器
        /// </summary>
        /// <param name="Kay"></param>
        public void SetTouchDate(string Kay) {
            // This is the same date formatting as SetDate, but it uses the touch calendar and sets
            // no edit mask.
            var Edit = new RepositoryItemDateEdit();
            Edit.Name = Kay;
            Edit.CalendarView = CalendarView.TouchUI;
            Edit.DisplayFormat.FormatString = "yyyy-MM-dd";
            Edit.EditFormat.FormatString = "yyyy-MM-dd";
            Edit.BorderStyle = BorderStyles.NoBorder;
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置时间编辑器
        /// </summary>
        /// <param name="Kay"></param>
        public void SetTime(string Kay) {
            var Edit = new RepositoryItemTimeEdit();
            Edit.Name = Kay;
            // The 24-hour pattern HH:mm:ss shows, for example, 14:05:09 rather than a 12-hour
            // time.
            Edit.DisplayFormat.FormatString = "HH:mm:ss";
            Edit.EditFormat.FormatString = "HH:mm:ss";
            Edit.BorderStyle = BorderStyles.NoBorder;
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置触摸式时间编辑器
        /// </summary>
        /// <param name="Kay"></param>
        public void SetTouchTime(string Kay) {
            var Edit = new RepositoryItemTimeEdit();
            Edit.Name = Kay;
            Edit.TimeEditStyle = TimeEditStyle.TouchUI;
            Edit.DisplayFormat.FormatString = "HH:mm:ss";
            Edit.EditFormat.FormatString = "HH:mm:ss";
            Edit.BorderStyle = BorderStyles.NoBorder;
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置选择性控件
        /// </summary>
        /// <param name="Kay"></param>
        /// <param name="Data"></param>
        public void SetRadio(string Kay, smap Data) {
            // Each map entry becomes a radio item whose stored value is the key and whose caption
            // is the value.
            var Edit = new RepositoryItemRadioGroup();
            Edit.Name = Kay;
            foreach(var Info in Data.each()) {
                Edit.Items.Add(new RadioGroupItem(Info.Key, Info.Value));
            }
            Edit.BorderStyle = BorderStyles.NoBorder;
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置肯定否定性控件
        /// </summary>
        /// <param name="Kay"></param>
        public void SetCheck(string Kay) {
            var Edit = new RepositoryItemCheckEdit();
            Edit.Name = Kay;
            Edit.BorderStyle = BorderStyles.NoBorder;
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置一个复选编辑框
        /// </summary>
        /// <param name="Kay"></param>
        /// <param name="data"></param>
        public void SetCheckedComboBox(string Kay, smap data) {
            // The map is turned into a table with ID and Text columns. Text is displayed and ID is
            // stored.
            var Edit = new RepositoryItemCheckedComboBoxEdit();
            Edit.Name = Kay;
            Edit.ValueMember = "ID";
            Edit.DisplayMember = "Text";
            Edit.DataSource = sys.GetDataTable(data.ToVmap("ID", "Text"));
            // The checked IDs are joined with ',' in the edit value. For example, checking IDs 1
            // and 3 gives "1,3".
            Edit.SeparatorChar = ',';
            Edit.BorderStyle = BorderStyles.NoBorder;
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置一个列表选择框
        /// </summary>
        /// <param name="Kay"></param>
        /// <param name="data"></param>
        public void SetComboBox(string Kay, smap data) {
            // Items are added as (description, value, image index 0). For example, a map entry "A"
            // → "Alpha" displays "Alpha" and stores "A".
            var Edit = new RepositoryItemImageComboBox();
            Edit.Name = Kay;
            foreach(var Item in data.each()) {
                Edit.Items.Add(Item.Value, Item.Key, 0);
            }
            // Typing is disabled, so the value can only be one of the listed keys.
            Edit.TextEditStyle = TextEditStyles.DisableTextEditor;
            Edit.DropDownItemHeight = 30;
            Edit.BorderStyle = BorderStyles.NoBorder;
            // Clearing the buttons removes the drop-down arrow from the cell.
            Edit.Buttons.Clear();
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置一个带编辑文本的选择框
        /// </summary>
        /// <param name="Kay"></param>
        /// <param name="data"></param>
        public void SetEditComboBox(string Kay, smap data) {
            // This is built like SetComboBox, but it uses the standard text style, so the user can
            // also type text that is not in the list.
            var Edit = new RepositoryItemImageComboBox();
            Edit.Name = Kay;
            foreach(var Item in data.each()) {
                Edit.Items.Add(Item.Value, Item.Key, 0);
            }
            Edit.TextEditStyle = TextEditStyles.Standard;
            Edit.DropDownItemHeight = 30;
            Edit.BorderStyle = BorderStyles.NoBorder;
            Edit.Buttons.Clear();
            AddRepository(Edit);
        }
        /// <summary>
        /// 设置数据源
        /// </summary>
        public void SetItemData(string Kay, smap Info) {
            // An unknown key returns without doing anything, so it is safe to call before the item
            // exists, but nothing is loaded.
            var h = GetRepository(Kay);
            if(h == null)
                return;
            // The list is cleared first, so Info fully replaces the old entries instead of adding
            // to them. The mapping of key to value and value to caption is the same as when the
            // item was created.
            if(h is RepositoryItemImageComboBox) {
                var Edit = h as RepositoryItemImageComboBox;
                Edit.Items.Clear();
                foreach(var Item in Info.each()) {
                    Edit.Items.Add(Item.Value, Item.Key, 0);
                }
            }else if(h is RepositoryItemRadioGroup) {
                var Edit = h as RepositoryItemRadioGroup;
                Edit.Items.Clear();
                foreach(var Item in Info.each()) {
                    Edit.Items.Add(new RadioGroupItem(Item.Key, Item.Value));
                }
            }
        }
    }
}
