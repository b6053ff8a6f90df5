/*
 * Adds a print menu entry. On click it asks the view for a ReportSource and renders it as text
 * lines: the title, the master fields, a column header and one tab-separated line per detail row.
 * It shows them read-only as a preview, and only when the preview is confirmed prints them on the
 * default printer.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuHandleOrder;
using ModuViewBind;
using ModuViewBox;

namespace ModuServiceControl
{
    // 打印菜单：取视图的打印数据，预览（标题、表头、明细表）后送默认打印机
    public class PrintReportBind
    {
        private IPrintReportData m_Data;

        public PrintReportBind(IPrintReportData Data)
        {
            m_Data = Data;
        }

        public void SetMenu(MenuBind Menu)
        {
            Menu.AddMenuGroup("打印").AddItem("打印", "Print", MenuBind.MenuImg.XL, OnPrint);
        }

        private void OnPrint(string Kay)
        {
            ReportSource Source = m_Data.GetSource();
            if (Source == null) return;
            // The title is followed by a blank line.
            vstring Lines = new vstring(Source.Title, "");
            foreach (var Item in Source.Master.each()) Lines.Add(Item.Key + "：" + Item.Value);
            Lines.Add("");
            Lines.Add(Source.Column.GetValue().ToStr("\t"));
            // Cells follow Column's key order, so each detail line lines up with the header built
            // from Column's values.
            foreach (smap Row in Source.Detail.each()) Lines.Add(Source.Column.GetKay().Tosmap(s => s, s => Row[s]).GetValue().ToStr("\t"));
            using (DialogForm Form = new DialogForm("打印预览", 700, 500))
            {
                Form.AddView(new TextBox() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Text = Lines.ToStr("\r\n") });
                // Closing the preview without confirming cancels printing.
                if (!Form.ShowWind(null)) return;
            }
            // Printer errors are shown in a message instead of leaving the menu handler.
            try
            {
                Print(Source.Title, Lines);
            }
            catch (Exception Ex)
            {
                MessageView.Error("打印失败：" + Ex.Message);
            }
        }

        // 逐行打印，满页换页
        private void Print(string Title, vstring Lines)
        {
            // Next is kept outside the handler, so each PrintPage call resumes where the previous
            // page stopped.
            int Next = 0;
            using (Font Font = new Font(FontFamily.GenericSansSerif, 10))
            using (StringFormat Format = new StringFormat())
            using (PrintDocument Document = new PrintDocument() { DocumentName = Title })
            {
                // A 100-unit tab stop aligns the tab-separated columns.
                Format.SetTabStops(0, new float[] { 100 });
                Document.PrintPage += (s, e) =>
                {
                    float Top = e.MarginBounds.Top;
                    // A line is drawn only while it still fits inside the bottom margin.
                    for (; Next < Lines.size() && Top + Font.Height <= e.MarginBounds.Bottom; Next++, Top += Font.Height) e.Graphics.DrawString(Lines[Next], Font, Brushes.Black, e.MarginBounds.Left, Top, Format);
                    // Another page is requested while lines remain.
                    e.HasMorePages = Next < Lines.size();
                };
                Document.Print();
            }
        }
    }
}
