// DevExpress 替身：导航窗格与手风琴菜单（按钮条 + 页面；菜单用普通 TreeView 显示）
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;

namespace DevExpress.XtraBars.Navigation
{
    public enum NavigationPaneState { Default, Expanded, Collapsed }
    public enum ItemShowMode { Default, Image, ImageAndText }
    public enum ElementStyle { Group, Item }
    public enum ShowFilterControl { Auto }
    public enum ExpandElementMode { Single }

    public class StateChangedEventArgs : EventArgs
    {
        internal StateChangedEventArgs(NavigationPaneState State) { this.State = State; }
        public NavigationPaneState State { get; }
    }

    // 左侧按钮条，每页一个按钮；点按钮展开该页，再点同一按钮收起
    public class NavigationPane : Control
    {
        private readonly FlowLayoutPanel m_Bar = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private NavigationPaneState m_State;
        private NavigationPage m_Selected;
        private int m_Wide = 300;

        public NavigationPane()
        {
            Pages = new NavigationPageCollection(AddPage);
            PageProperties.Changed = PerformLayout;
            Controls.Add(m_Bar);
        }

        public NavigationPageCollection Pages { get; }
        public NavigationPanePageProperties PageProperties { get; } = new NavigationPanePageProperties();
        public event EventHandler<StateChangedEventArgs> StateChanged;

        public NavigationPaneState State
        {
            get => m_State;
            set
            {
                if (m_State == value) return;
                if (m_State != NavigationPaneState.Collapsed && value == NavigationPaneState.Collapsed) m_Wide = Math.Max(Width, BarWidth + 200);
                m_State = value;
                Width = value == NavigationPaneState.Collapsed ? BarWidth : m_Wide;
                PerformLayout();
                StateChanged?.Invoke(this, new StateChangedEventArgs(value));
            }
        }

        private int BarWidth => PageProperties.ShowMode == ItemShowMode.Image ? 48 : 130;

        private void AddPage(NavigationPage Page)
        {
            Button Item = new Button { Tag = Page, Height = 40, FlatStyle = FlatStyle.Flat };
            Item.Click += (s, e) =>
            {
                if (m_State != NavigationPaneState.Collapsed && Page == m_Selected) { State = NavigationPaneState.Collapsed; return; }
                m_Selected = Page;
                if (m_State == NavigationPaneState.Collapsed) State = NavigationPaneState.Expanded;
                PerformLayout();
            };
            m_Bar.Controls.Add(Item);
            Controls.Add(Page);
            if (m_Selected == null) m_Selected = Page;
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int Bar = BarWidth;
            m_Bar.SetBounds(0, 0, Bar, ClientSize.Height);
            foreach (Control Item in m_Bar.Controls)
            {
                NavigationPage Page = (NavigationPage)Item.Tag;
                string Caption = (Page.Caption ?? "").Trim();
                Item.Width = Bar - 6;
                // In Image mode the button shows up to two characters of Caption and
                // ImageOptions.SvgImage is never drawn, whereas DevExpress shows the page image.
                Item.Text = PageProperties.ShowMode != ItemShowMode.Image ? Page.PageText ?? Caption : Caption.Length > 2 ? Caption.Substring(0, 2) : Caption;
            }
            foreach (NavigationPage Page in Pages)
            {
                Page.Visible = Page == m_Selected && m_State != NavigationPaneState.Collapsed;
                Page.SetBounds(Bar, 0, Math.Max(ClientSize.Width - Bar, 0), ClientSize.Height);
            }
        }
    }

    public class NavigationPanePageProperties
    {
        private ItemShowMode m_ShowMode;
        internal Action Changed;
        public ItemShowMode ShowMode { get => m_ShowMode; set { m_ShowMode = value; Changed?.Invoke(); } }
    }

    public class NavigationPageCollection : Collection<NavigationPage>
    {
        private readonly Action<NavigationPage> m_Added;
        internal NavigationPageCollection(Action<NavigationPage> Added) { m_Added = Added; }

        protected override void InsertItem(int Index, NavigationPage Item)
        {
            base.InsertItem(Index, Item);
            // Only insertion adds a button; removing or replacing pages leaves the bar unchanged,
            // while DevExpress updates it.
            m_Added(Item);
        }
    }

    public class NavigationPage : Panel
    {
        public string Caption { get; set; }
        public string PageText { get; set; }
        public Padding BackgroundPadding { get => Padding; set => Padding = value; }
        public NavigationPageImageOptions ImageOptions { get; } = new NavigationPageImageOptions();
    }

    public class NavigationPageImageOptions
    {
        public SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
    }

    // 分组为父节点、菜单项为子节点；点菜单项触发该元素的 Click
    public class AccordionControl : Control
    {
        private readonly TreeView m_Tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

        public AccordionControl()
        {
            Elements = new AccordionControlElementCollection(Rebuild);
            Controls.Add(m_Tree);
            m_Tree.NodeMouseClick += (s, e) => { if (m_Tree.HitTest(e.Location).Location != TreeViewHitTestLocations.PlusMinus) OnNodeClick(e.Node); };   // +/- 框由树自己展开收起
            m_Tree.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) OnNodeClick(m_Tree.SelectedNode); };
            m_Tree.BeforeExpand += (s, e) =>
            {
                if (ExpandElementMode != ExpandElementMode.Single) return;
                foreach (TreeNode Node in e.Node.Parent?.Nodes ?? m_Tree.Nodes) if (Node != e.Node) Node.Collapse();
            };
        }

        /// <summary>
        /// OptionsMinimizing and ShowFilterControl are only stored: this stub neither minimizes nor
        /// shows the search box that DevExpress offers.
        /// </summary>
        public AccordionOptionsMinimizing OptionsMinimizing { get; } = new AccordionOptionsMinimizing();
        public ShowFilterControl ShowFilterControl { get; set; }
        public ExpandElementMode ExpandElementMode { get; set; }
        public AccordionControlElementCollection Elements { get; }

        private void OnNodeClick(TreeNode Node)
        {
            if (!(Node?.Tag is AccordionControlElement Element)) return;
            if (Element.Style == ElementStyle.Item) Element.PerformClick();
            else Node.Toggle();
        }

        internal void Rebuild()
        {
            m_Tree.BeginUpdate();
            m_Tree.Nodes.Clear();
            AddNodes(m_Tree.Nodes, Elements);
            m_Tree.EndUpdate();
        }

        private void AddNodes(TreeNodeCollection Nodes, AccordionControlElementCollection List)
        {
            foreach (AccordionControlElement Element in List)
            {
                Element.m_Owner = this;
                TreeNode Node = Nodes.Add(Element.Text);
                Node.Tag = Element;
                AddNodes(Node.Nodes, Element.Elements);
                // Expanded and Text are read only when the tree is rebuilt; changing them later
                // does not update the node, unlike DevExpress.
                if (Element.Expanded) Node.Expand();
            }
        }
    }

    public class AccordionOptionsMinimizing
    {
        public DefaultBoolean AllowMinimizeMode { get; set; }
    }

    public class AccordionControlElement
    {
        internal AccordionControl m_Owner;

        public AccordionControlElement() { Elements = new AccordionControlElementCollection(() => m_Owner?.Rebuild()); }

        public string Text { get; set; }
        public ElementStyle Style { get; set; }
        public bool Expanded { get; set; }
        public object Tag { get; set; }
        public AccordionControlElementCollection Elements { get; }
        public event EventHandler Click;

        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class AccordionControlElementCollection : Collection<AccordionControlElement>
    {
        private readonly Action m_Changed;
        internal AccordionControlElementCollection(Action Changed) { m_Changed = Changed; }

        protected override void InsertItem(int Index, AccordionControlElement Item)
        {
            // Only insertion triggers a rebuild; removing, replacing or clearing elements leaves
            // the tree as it was, while DevExpress updates the control.
            base.InsertItem(Index, Item);
            m_Changed();
        }
    }
}
