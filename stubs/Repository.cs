// DevExpress 替身：仓库编辑项（编辑器的设置与事件），可生成就地编辑器
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public enum CalendarView { Default, TouchUI }
    public enum TimeEditStyle { SpinButtons, TouchUI }

    public class RepositoryItem
    {
        private bool m_ReadOnly;
        private BorderStyles m_BorderStyle;
        internal event Action Changed;

        public RepositoryItem()
        {
            Appearance.Changed += OnChanged;
        }

        public string Name { get; set; } = "";
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public bool ReadOnly { get => m_ReadOnly; set { m_ReadOnly = value; OnChanged(); } }
        public bool AutoHeight { get; set; } = true;
        public BorderStyles BorderStyle { get => m_BorderStyle; set { m_BorderStyle = value; OnChanged(); } }

        public event EventHandler EditValueChanged;
        public event KeyEventHandler KeyDown;
        public event EventHandler Enter;

        internal void OnChanged() => Changed?.Invoke();
        internal void RaiseEditValueChanged(object Sender, EventArgs e) => EditValueChanged?.Invoke(Sender, e);
        internal void RaiseKeyDown(object Sender, KeyEventArgs e) => KeyDown?.Invoke(Sender, e);
        internal void RaiseEnter(object Sender, EventArgs e) => Enter?.Invoke(Sender, e);

        // 就地编辑器：一律为文本框
        internal virtual BaseEdit CreateEditor() => new TextEdit(this);
    }

    public class MaskProperties
    {
        public string EditMask { get; set; } = "";
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private char m_PasswordChar;
        public string NullValuePrompt { get; set; } = "";
        public Color NullValuePromptForeColor { get; set; }
        public char PasswordChar { get => m_PasswordChar; set { m_PasswordChar = value; OnChanged(); } }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        internal override BaseEdit CreateEditor() => new MemoEdit(this);
    }

    public class RepositoryItemMRUEdit : RepositoryItemTextEdit
    {
        public List<object> Items { get; } = new List<object>();
        public bool AllowRemoveMRUItems { get; set; }
    }

    public class RepositoryItemColorEdit : RepositoryItemTextEdit { }
    public class RepositoryItemCheckEdit : RepositoryItem { }

    public class RepositoryItemDateEdit : RepositoryItemTextEdit
    {
        public CalendarView CalendarView { get; set; }
    }

    public class RepositoryItemTimeEdit : RepositoryItemTextEdit
    {
        public TimeEditStyle TimeEditStyle { get; set; }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public List<RadioGroupItem> Items { get; } = new List<RadioGroupItem>();
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemTextEdit
    {
        public string ValueMember { get; set; } = "";
        public string DisplayMember { get; set; } = "";
        public object DataSource { get; set; }
        public char SeparatorChar { get; set; } = ',';
    }

    public class RepositoryItemImageComboBox : RepositoryItemTextEdit
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public TextEditStyles TextEditStyle { get; set; }
        public int DropDownItemHeight { get; set; }
        public ArrayList Buttons { get; } = new ArrayList();
    }

    public class ImageComboBoxItemCollection : List<RadioGroupItem>
    {
        /// <summary>
        /// The image index argument is ignored and each entry is stored as a plain RadioGroupItem
        /// built from value and description text, unlike DevExpress, whose ImageComboBoxItem keeps
        /// its ImageIndex.
        /// </summary>
        public void Add(object Description, object Value, int ImageIndex) => Add(new RadioGroupItem(Value, Convert.ToString(Description)));
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public RepositoryItem this[string Name]
        {
            get
            {
                foreach (RepositoryItem Item in this) if (Item.Name == Name) return Item;
                return null;
            }
        }
    }
}
