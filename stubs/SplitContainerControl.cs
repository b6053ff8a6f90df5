// DevExpress 替身：左右两栏容器——固定栏取 SplitterPosition 宽，另一栏占满其余（不能拖动）
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public enum SplitFixedPanel { None, Panel1, Panel2 }
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SplitContainerControl : Control, ISupportInitialize
    {
        private SplitFixedPanel m_FixedPanel = SplitFixedPanel.Panel1;
        private SplitPanelVisibility m_PanelVisibility = SplitPanelVisibility.Both;
        private int m_SplitterPosition = 100;

        public SplitContainerControl()
        {
            Controls.Add(Panel1);
            Controls.Add(Panel2);
        }

        public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel();
        public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel();
        public SplitFixedPanel FixedPanel { get => m_FixedPanel; set { m_FixedPanel = value; PerformLayout(); } }
        public int SplitterPosition { get => m_SplitterPosition; set { m_SplitterPosition = value; PerformLayout(); } }
        public SplitPanelVisibility PanelVisibility { get => m_PanelVisibility; set { m_PanelVisibility = value; PerformLayout(); } }
        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Size Size = ClientSize;
            bool Show1 = m_PanelVisibility != SplitPanelVisibility.Panel2, Show2 = m_PanelVisibility != SplitPanelVisibility.Panel1;
            Panel1.Visible = Show1;
            Panel2.Visible = Show2;
            // FixedPanel None is handled like Panel1 here, so the left pane keeps the
            // SplitterPosition width, whereas DevExpress resizes both panes proportionally when
            // neither is fixed.
            int Left = m_FixedPanel == SplitFixedPanel.Panel2 ? Size.Width - m_SplitterPosition : m_SplitterPosition;
            Left = System.Math.Max(0, System.Math.Min(Size.Width, Left));
            // 隐藏的一栏仍按分栏定宽，其中的控件宽度不为 0
            Panel1.Bounds = Show2 ? new Rectangle(0, 0, Left, Size.Height) : new Rectangle(Point.Empty, Size);
            Panel2.Bounds = Show1 ? new Rectangle(Left + 4, 0, System.Math.Max(0, Size.Width - Left - 4), Size.Height) : new Rectangle(Point.Empty, Size);
        }
    }
}
