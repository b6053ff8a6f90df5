/*
 * Lays out a touch page as a DevExpress user control. An HTML header is docked at the top, and a
 * split area below holds a list pane with an optional footer on the left and an optional right
 * pane with its own footer. Callers fill the page through the Set methods: a HeadHandle drives the
 * header, FootHandle instances drive the footers, and LayoutHtmlBind drives the panes. Header
 * queries and search text are read back through the HeadHandle. Key presses pass through
 * ProcessCmdKey to an optional callback and a KeepFocus helper.
 */
using System;
using System.Windows.Forms;

using ModuBase;
using ModuViewBind;

using TorteRia;
using ModuControl;
using DevExpress.XtraEditors;

namespace NorleZo
{
    /// <summary>
    /// 标准触摸页面
    /// 页头、列表、页脚
    /// </summary>
    internal class TouchSimpPanel : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// These are placeholder views; the Set methods replace each one with a view bound to its
        /// control and template.
        /// </summary>
        HtmlViewData m_HeadView = new HtmlViewData();
        HtmlViewData m_PaneFootView = new HtmlViewData();
        HtmlViewData m_RightFootView = new HtmlViewData();

        /// <summary>
        /// Both stay null until SetPaneView or SetRightView runs.
        /// </summary>
        LayoutHtmlBind m_PaneView = null;
        LayoutHtmlBind m_RightView = null;
        HeadHandle m_HeadHandle;
        FootHandle m_PaneFootHandle;
        FootHandle m_RightFootHandle;
        /// <summary>
        /// Handed to every LayoutHtmlBind through SetAssem.
        /// </summary>
        object m_BaseView;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.HtmlContentControl HtmlHead;
        private DevExpress.XtraEditors.HtmlContentControl HtmlListFoot;
        private DevExpress.XtraEditors.HtmlContentControl HtmlRightFoot;
        private DevExpress.XtraEditors.PanelControl PaneList;
        private DevExpress.XtraEditors.PanelControl PaneRight;

        public TouchSimpPanel(object View)
        {
            m_BaseView = View;
            InitializeComponent();
            // Only the list panel shows until SetRightView makes both panels visible.
            splitContainerControl1.PanelVisibility = SplitPanelVisibility.Panel1;
        }

        private void TouchSimpPanel_Load(object sender, EventArgs e)
        {
            InitFocus();
        }

        public vector<LayoutLineBind> GetViewList()
        {
            vector<LayoutLineBind> Views = new vector<LayoutLineBind>();
            // The list view always comes first and is added even when SetPaneView has not run. The
            // right view is added only when it is set.
            Views.Add(m_PaneView);
            if(m_RightView!=null) Views.Add(m_RightView);
            return Views;
        }

        /// <summary>
        /// 设置头部
        /// </summary>
        /// <param name="View"></param>
        public void SetHeadView(HeadViewBind View)
        {
            // The handle is created first so that InitHtml can bind its widget entity into the
            // newly initialised header view.
            m_HeadHandle = new HeadHandle(this, View);

            m_HeadView = new HtmlViewData();
            m_HeadView.init(HtmlHead);
            m_HeadView.SetTemplate(GetType().Assembly, "TouchSimpPanel.HtmlHead");
            m_HeadHandle.InitHtml(m_HeadView);
        }

        /// <summary>
        /// 设置列表
        /// </summary>
        /// <param name="View"></param>
        public void SetPaneView(ViewBind View)
        {
            m_PaneView = new LayoutHtmlBind();
            m_PaneView.SetAssem(m_BaseView);
            m_PaneView.Init(PaneList, View);
        }

        /// <summary>
        /// 列表宽
        /// </summary>
        /// <param name="Width"></param>
        public void SetPaneWidth(int Width)
        {
            // Fixing Panel1 makes SplitterPosition the list width. SetRightWidth fixes Panel2
            // instead, so whichever runs last decides the layout. Widths go through
            // LayoutScaleDPI.GetScaleWidth.
            splitContainerControl1.FixedPanel = SplitFixedPanel.Panel1;
            splitContainerControl1.SplitterPosition = LayoutScaleDPI.GetScaleWidth(Width);
        }

        /// <summary>
        /// 设置列表底部
        /// </summary>
        /// <param name="View"></param>
        public void SetPaneFoot(FootViewBind View)
        {
            // The footer stays hidden in the layout until this point. Both footers use the same
            // FootView template but have separate view and handle objects.
            HtmlListFoot.Visible = true;
            m_PaneFootView = new HtmlViewData();
            m_PaneFootView.init(HtmlListFoot);
            m_PaneFootView.SetTemplate(GetType().Assembly, "TouchSimpPanel.FootView");
            m_PaneFootHandle = new FootHandle(this, View);
            m_PaneFootHandle.InitHtml(m_PaneFootView);
        }

        /// <summary>
        /// 右侧内容
        /// </summary>
        /// <param name="View"></param>
        public void SetRightView(ViewBind View)
        {
            m_RightView = new LayoutHtmlBind();
            m_RightView.SetAssem(m_BaseView);
            m_RightView.Init(PaneRight, View);

            splitContainerControl1.PanelVisibility = SplitPanelVisibility.Both;
        }

        /// <summary>
        /// 右侧宽
        /// </summary>
        /// <param name="Width"></param>
        public void SetRightWidth(int Width)
        {
            splitContainerControl1.FixedPanel = SplitFixedPanel.Panel2;
            splitContainerControl1.SplitterPosition = LayoutScaleDPI.GetScaleWidth(Width);
        }

        /// <summary>
        /// 右侧底部
        /// </summary>
        /// <param name="View"></param>
        public void SetRightFoot(FootViewBind View)
        {
            HtmlRightFoot.Visible = true;
            m_RightFootView = new HtmlViewData();
            m_RightFootView.init(HtmlRightFoot);
            m_RightFootView.SetTemplate(GetType().Assembly, "TouchSimpPanel.FootView");
            m_RightFootHandle = new FootHandle(this, View);
            m_RightFootHandle.InitHtml(m_RightFootView);
        }

        /// <summary>
        /// 获取搜索
        /// </summary>
        /// <returns></returns>
        public string GetHeadSearch()
        {
            // SetHeadView must run first, because the head getters below all go through
            // m_HeadHandle.
            return m_HeadHandle.GetSearch();
        }

        /// <summary>
        /// 设置搜索
        /// </summary>
        /// <param name="Value"></param>
        public void SetHeadSearch(string Value)
        {

        }

        /// <summary>
        /// 设置显示
        /// </summary>
        /// <param name="Data"></param>
        public void SetHeadBadge(smap Data)
        {

        }

        /// <summary>
        /// 获取头部参数
        /// </summary>
        /// <returns></returns>
        public DBWhere GetHeadWhere()
        {
            return m_HeadHandle.GetWhere();
        }

        // 获取头部字段值（日期按限制天数）
        public smap GetHeadQuery()
        {
            return m_HeadHandle.GetQuery();
        }

        /// <summary>
        /// 设置焦点一次
        /// </summary>
        private void InitFocus()
        {
            // Runs once, on Load, so SetKeepFocus has to be called before the control loads to
            // take effect.
            if (m_KeepFocus != null) m_KeepFocus.SetActive();
        }
        KeepFocus m_KeepFocus = null;

        /// <summary>
        /// 保留键盘焦点
        /// </summary>
        /// <param name="Kay"></param>
        public void SetKeepFocus(string Kay)
        {
            m_KeepFocus = new KeepFocus(this, Kay);
        }

        TouchHtmlKeyEvent OnKeyEvent = null;
        /// <summary>
        /// 设置键盘事件
        /// </summary>
        /// <param name="Call"></param>
        public void SetKeyEvent(TouchHtmlKeyEvent Call)
        {
            OnKeyEvent = Call;
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // On WM_KEYDOWN the callback goes first, and a true result consumes the key. Otherwise
            // KeepFocus sees the key, and the base processing follows.
            if (msg.Msg == 0x100/*WM_KEYDOWN*/ && OnKeyEvent != null)
            {
                if (OnKeyEvent(keyData))return true;
            }
            if (msg.Msg == 0x100/*WM_KEYDOWN*/)
            {
                if (m_KeepFocus != null) m_KeepFocus.SetFocus(keyData);
            }
            if (base.ProcessCmdKey(ref msg, keyData)) return true;
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// HtmlHead is docked to the top at a height of 55, and the split container fills the rest.
        /// Both footers start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            PaneList = new DevExpress.XtraEditors.PanelControl();
            HtmlListFoot = new DevExpress.XtraEditors.HtmlContentControl();
            PaneRight = new DevExpress.XtraEditors.PanelControl();
            HtmlRightFoot = new DevExpress.XtraEditors.HtmlContentControl();
            HtmlHead = new DevExpress.XtraEditors.HtmlContentControl();
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1.Panel1)).BeginInit();
            splitContainerControl1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1.Panel2)).BeginInit();
            splitContainerControl1.Panel2.SuspendLayout();
            splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(PaneList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HtmlListFoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(PaneRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HtmlRightFoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HtmlHead)).BeginInit();
            SuspendLayout();
            // 
            // splitContainerControl1
            // 
            splitContainerControl1.Dock = DockStyle.Fill;
            splitContainerControl1.FixedPanel = SplitFixedPanel.Panel2;
            splitContainerControl1.Location = new System.Drawing.Point(0, 55);
            splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            splitContainerControl1.Panel1.Controls.Add(PaneList);
            splitContainerControl1.Panel1.Controls.Add(HtmlListFoot);
            splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            splitContainerControl1.Panel2.Controls.Add(PaneRight);
            splitContainerControl1.Panel2.Controls.Add(HtmlRightFoot);
            splitContainerControl1.Panel2.Text = "Panel2";
            splitContainerControl1.Size = new System.Drawing.Size(1029, 474);
            splitContainerControl1.SplitterPosition = 370;
            splitContainerControl1.TabIndex = 3;
            // 
            // PaneList
            // 
            PaneList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            PaneList.Dock = DockStyle.Fill;
            PaneList.Location = new System.Drawing.Point(0, 0);
            PaneList.Margin = new Padding(3, 2, 3, 2);
            PaneList.Name = "PaneList";
            PaneList.Size = new System.Drawing.Size(649, 409);
            PaneList.TabIndex = 4;
            // 
            // HtmlListFoot
            // 
            HtmlListFoot.Dock = DockStyle.Bottom;
            HtmlListFoot.Location = new System.Drawing.Point(0, 409);
            HtmlListFoot.Name = "HtmlListFoot";
            HtmlListFoot.Size = new System.Drawing.Size(649, 65);
            HtmlListFoot.TabIndex = 3;
            HtmlListFoot.Visible = false;
            // 
            // PaneRight
            // 
            PaneRight.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            PaneRight.Dock = DockStyle.Fill;
            PaneRight.Location = new System.Drawing.Point(0, 0);
            PaneRight.Margin = new Padding(3, 2, 3, 2);
            PaneRight.Name = "PaneRight";
            PaneRight.Size = new System.Drawing.Size(370, 409);
            PaneRight.TabIndex = 5;
            // 
            // HtmlRightFoot
            // 
            HtmlRightFoot.Dock = DockStyle.Bottom;
            HtmlRightFoot.Location = new System.Drawing.Point(0, 409);
            HtmlRightFoot.Name = "HtmlRightFoot";
            HtmlRightFoot.Size = new System.Drawing.Size(370, 65);
            HtmlRightFoot.TabIndex = 4;
            HtmlRightFoot.Visible = false;
            // 
            // HtmlHead
            // 
            HtmlHead.Dock = DockStyle.Top;
            HtmlHead.Location = new System.Drawing.Point(0, 0);
            HtmlHead.Name = "HtmlHead";
            HtmlHead.Padding = new Padding(0, 0, 0, 4);
            HtmlHead.Size = new System.Drawing.Size(1029, 55);
            HtmlHead.TabIndex = 2;
            // 
            // TouchSimpPanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainerControl1);
            Controls.Add(HtmlHead);
            Margin = new Padding(3, 2, 3, 2);
            Name = "TouchSimpPanel";
            Size = new System.Drawing.Size(1029, 529);
            Load += TouchSimpPanel_Load;
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1.Panel1)).EndInit();
            splitContainerControl1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1.Panel2)).EndInit();
            splitContainerControl1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1)).EndInit();
            splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(PaneList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(HtmlListFoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(PaneRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(HtmlRightFoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(HtmlHead)).EndInit();
            ResumeLayout(false);
        }
    }
}
