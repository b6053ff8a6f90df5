using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TorteRia
{
    partial class HtmlFormDirectX
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HtmlFormDirectX));
            this.directXFormContainerControl1 = new DevExpress.XtraEditors.DirectXFormContainerControl();
            this.svgImageCollection1 = new DevExpress.Utils.SvgImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection1)).BeginInit();
            this.SuspendLayout();
            // 
            // directXFormContainerControl1
            // 
            this.directXFormContainerControl1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.directXFormContainerControl1.Location = new System.Drawing.Point(38, 81);
            this.directXFormContainerControl1.Name = "directXFormContainerControl1";
            this.directXFormContainerControl1.Size = new System.Drawing.Size(661, 407);
            this.directXFormContainerControl1.TabIndex = 0;
            this.directXFormContainerControl1.TabStop = false;
            // 
            // svgImageCollection1
            // 
            this.svgImageCollection1.Add("close", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection1.close"))));
            // 
            // HtmlFormDirectX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ChildControls.Add(this.directXFormContainerControl1);
            this.ClientSize = new System.Drawing.Size(737, 611);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.HtmlImages = this.svgImageCollection1;
            this.HtmlTemplate.Styles = resources.GetString("HtmlFormDirectX.HtmlTemplate.Styles");
            this.HtmlTemplate.Template = resources.GetString("HtmlFormDirectX.HtmlTemplate.Template");
            this.Name = "HtmlFormDirectX";
            this.Text = "HtmlForm";
            this.HtmlElementMouseClick += new DevExpress.Utils.Html.DxHtmlElementMouseEventHandler(this.HtmlFormView_HtmlElementMouseClick);
            this.FormClosing += new FormClosingEventHandler(this.HtmlFormDirectX_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.DirectXFormContainerControl directXFormContainerControl1;
        private DevExpress.Utils.SvgImageCollection svgImageCollection1;
    }
}
