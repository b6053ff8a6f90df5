namespace NorleZo
{
    partial class TouchSimpControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.PaneList = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.PaneList)).BeginInit();
            this.SuspendLayout();
            // 
            // PaneList
            // 
            this.PaneList.Appearance.BackColor = System.Drawing.Color.White;
            this.PaneList.Appearance.Options.UseBackColor = true;
            this.PaneList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.PaneList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PaneList.Location = new System.Drawing.Point(0, 0);
            this.PaneList.Name = "PaneList";
            this.PaneList.Size = new System.Drawing.Size(950, 394);
            this.PaneList.TabIndex = 1;
            // 
            // TouchSimpControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PaneList);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "TouchSimpControl";
            this.Size = new System.Drawing.Size(950, 394);
            this.Load += new System.EventHandler(this.TouchSimpControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PaneList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        DevExpress.XtraEditors.PanelControl PaneList;
    }
}
