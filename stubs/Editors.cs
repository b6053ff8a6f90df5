// DevExpress 替身：编辑器、按钮、面板与窗体基类，建于普通 WinForms 控件之上
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public FormIconOptions IconOptions { get; } = new FormIconOptions();

        // 屏幕 DPI 相对 96 的比例
        public SizeF ScaleDPI
        {
            get { using (Graphics Screen = CreateGraphics()) return new SizeF(Screen.DpiX / 96f, Screen.DpiY / 96f); }
        }
    }

    public class FormIconOptions
    {
        public Image Image { get; set; }
    }

    public class DirectXFormContainerControl : Panel { }

    public enum TileItemBorderVisibility { Always, Never }
    public enum TileControlScrollMode { None }

    public class SimpleButton : Button
    {
        public bool AllowFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
    }

    public class XtraUserControl : UserControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles m_BorderStyle;

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { }

        public new BorderStyles BorderStyle
        {
            get => m_BorderStyle;
            set { m_BorderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }

    // 编辑器基类：值改变时触发 EditValueChanged，并转给 Properties 的同名事件
    public abstract class BaseEdit : Control
    {
        private readonly RepositoryItem m_Properties;
        internal bool m_Loading;

        internal BaseEdit(RepositoryItem Item)
        {
            m_Properties = Item;
            Item.Changed += ApplyProperties;
        }

        public RepositoryItem Properties => m_Properties;
        public bool ReadOnly { get => m_Properties.ReadOnly; set => m_Properties.ReadOnly = value; }
        /// <summary>
        /// EditValue is read-only and always the text in this stub, unlike DevExpress, where it can
        /// be set.
        /// </summary>
        public object EditValue => Text;
        public event EventHandler EditValueChanged;
        public virtual void DeselectAll() { }

        internal virtual void ApplyProperties() { }

        internal void RaiseEditValueChanged()
        {
            if (m_Loading) return;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            m_Properties.RaiseEditValueChanged(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            m_Properties.RaiseKeyDown(this, e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            m_Properties.RaiseEnter(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_Properties.Changed -= ApplyProperties;
            base.Dispose(disposing);
        }
    }

    // 单行文本：内含一个 TextBox
    public class TextEdit : BaseEdit
    {
        internal readonly TextBox m_Box = new TextBox { Dock = DockStyle.Fill };

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        internal TextEdit(RepositoryItem Item) : base(Item)
        {
            m_Box.TextChanged += (s, e) => RaiseEditValueChanged();
            m_Box.KeyDown += (s, e) => OnKeyDown(e);
            m_Box.KeyPress += (s, e) => OnKeyPress(e);
            Controls.Add(m_Box);
            Size = new Size(120, 26);
            ApplyProperties();
        }

        public new RepositoryItemTextEdit Properties => base.Properties as RepositoryItemTextEdit;
        public override string Text { get => m_Box.Text; set => m_Box.Text = value; }
        public void Select(int Start, int Length) => m_Box.Select(Start, Length);
        public override void DeselectAll() => m_Box.Select(m_Box.TextLength, 0);

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            m_Box.Focus();
        }

        internal override void ApplyProperties()
        {
            RepositoryItem Item = base.Properties;
            m_Box.Font = Item.Appearance.Font;
            if (!Item.Appearance.ForeColor.IsEmpty) m_Box.ForeColor = Item.Appearance.ForeColor;
            if (!Item.Appearance.BackColor.IsEmpty) m_Box.BackColor = Item.Appearance.BackColor;
            HorzAlignment Align = Item.Appearance.TextOptions.HAlignment;
            m_Box.TextAlign = Align == HorzAlignment.Center ? HorizontalAlignment.Center : Align == HorzAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            m_Box.ReadOnly = Item.ReadOnly;
            m_Box.BorderStyle = Item.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            if (Item is RepositoryItemTextEdit Text) m_Box.PasswordChar = Text.PasswordChar;
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() : this(new RepositoryItemMemoEdit()) { }

        internal MemoEdit(RepositoryItem Item) : base(Item)
        {
            m_Box.Multiline = true;
            m_Box.ScrollBars = ScrollBars.Vertical;
        }
    }

    public class ButtonEdit : TextEdit { }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder }
    public enum TextEditStyles { Standard, DisableTextEditor }

    // 只为编译：单选项不显示
    public class RadioGroupItem
    {
        /// <summary>
        /// Value and Description are dropped in this stub, unlike DevExpress, whose RadioGroupItem
        /// keeps both.
        /// </summary>
        public RadioGroupItem(object Value, string Description) { }
    }
}
