/*
 * Builds DevExpress text, password and memo editors inside an HtmlContentControl, gives each one a
 * key as its Name, and looks them up later by that key. Every created editor goes through
 * SetStyle, which applies the shared look and then optional settings and event callbacks from an
 * HtmlEditStyle. Lookups and bulk data transfer scan only the container's direct child controls
 * and skip any that have no name, so an editor must first be added by one of the Set methods
 * before it can be found, enabled, focused, filled or read.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using ModuBase;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlViewControl
    {
        /// <summary>
        /// Container that holds every editor created here and that every lookup scans.
        /// </summary>
        private HtmlContentControl m_HtmlView;

        public HtmlViewControl(HtmlContentControl View)
        {
            m_HtmlView = View;
        }

        /// <summary>
        /// Font size 11 and the text color are always applied, even when Style is null. The
        /// optional settings then run in order: alignment (TextRight is checked after TextCenter,
        /// so Right wins when both are set), FontSize replaces 11, and FontBold is applied on top
        /// of that size. For example, FontSize 14 with FontBold gives 14pt bold.
        /// </summary>
        private void SetStyle(BaseEdit Edit, HtmlEditStyle Style)
        {
            Edit.Properties.Appearance.Font = new Font(Edit.Properties.Appearance.Font.Name, 11);
            Edit.Properties.Appearance.ForeColor = ColorTranslator.FromHtml("#4E505E");
            if (Style == null) return;

            if (Edit is TextEdit)
            {
                if (!sys.IsNullOrEmpty(Style.NullText)) (Edit as TextEdit).Properties.NullValuePrompt = Style.NullText;
                if (!sys.IsNullOrEmpty(Style.DefaultValue)) (Edit as TextEdit).Text = Style.DefaultValue;
            }

            if (Style.TextCenter)
            {
                Edit.Properties.Appearance.Options.UseTextOptions = true;
                Edit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            }

            if (Style.TextRight)
            {
                Edit.Properties.Appearance.Options.UseTextOptions = true;
                Edit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            }

            if (Style.FontSize > 0)
            {
                Edit.Properties.Appearance.Font = new Font(Edit.Properties.Appearance.Font.Name, Style.FontSize);
            }

            if (Style.FontBold)
            {
                Edit.Properties.Appearance.Font = new Font(Edit.Properties.Appearance.Font, FontStyle.Bold);
            }

            Edit.ReadOnly = Style.Readonly;
            // Copies the normal back color into the read-only appearance, so a read-only field
            // keeps the same background as an editable one.
            if (Edit.ReadOnly)
            {
                Edit.Properties.AppearanceReadOnly.BackColor = Edit.Properties.Appearance.BackColor;
                Edit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            }

            // Only one IME mode is applied, in the order Disable, then Close, then OnHalf.
            if (Style.ImeDisable)
            {
                Edit.ImeMode = ImeMode.Disable;
            }
            else if (Style.ImeClose)
            {
                Edit.ImeMode = ImeMode.Close;
            }
            else if(Style.ImeOn)
            {
                Edit.ImeMode = ImeMode.OnHalf;
            }

            if (Style.OnChanged != null)
            {
                // Each callback receives the editor's Name, so a single handler can serve several
                // fields and tell them apart by key.
                Edit.EditValueChanged += (object sender, System.EventArgs e) =>
                {
                    Style.OnChanged.Invoke(Edit.Name, System.Convert.ToString(Edit.EditValue));
                };
            }

            if (Style.OnKeyDown != null)
            {
                Edit.KeyDown += (object sender, KeyEventArgs e) =>   
                {
                    Style.OnKeyDown.Invoke(Edit.Name,Edit.Text,e.KeyCode);
                };
            }

            if (Style.OnEnter != null)
            {
                Edit.Enter += (object sender, System.EventArgs e) =>
                {
                    Style.OnEnter.Invoke(Edit.Name);
                };
            }
        }

        /// <summary>
        /// Kay becomes the control Name and is the key used by FindControl, SetData and GetData.
        /// SetStyle runs after the size-12 font is set and resets the size to 11 or to
        /// Style.FontSize, so that later size is the one that shows.
        /// </summary>
        public void SetEdit(string Kay, HtmlEditStyle Style = null)
        {
            TextEdit Edit = new TextEdit();
            Edit.Name = Kay;
            Edit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            Edit.Properties.Appearance.Font = new Font(Edit.Properties.Appearance.Font.Name, 12);
            SetStyle(Edit, Style);
            m_HtmlView.Controls.Add(Edit);
        }

        public void SetPass(string Kay, HtmlEditStyle Style = null)
        {
            TextEdit Edit = new TextEdit();
            Edit.Name = Kay;
            Edit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            Edit.Properties.Appearance.Font = new Font(Edit.Properties.Appearance.Font.Name, 12);
            // Masks input with '*'. GetData still reads the real text through ControlData.
            Edit.Properties.PasswordChar = '*';
            SetStyle(Edit, Style);
            m_HtmlView.Controls.Add(Edit);
        }

        public void SetMemoEdit(string Kay, HtmlEditStyle Style = null)
        {
            MemoEdit Edit = new MemoEdit();
            Edit.Name = Kay;
            Edit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // A fixed height of 70 gives the memo several lines, because it has no layout of its
            // own here.
            Edit.Height = 70;
            SetStyle(Edit, Style);
            m_HtmlView.Controls.Add(Edit);
        }

        /// <summary>
        /// Kay may list several names separated by commas, for example "a,b". Controls whose Name
        /// is among them are returned in container order, and names with no matching control are
        /// ignored.
        /// </summary>
        private vector<Control> FiltControl(string Kay)
        {
            vector<Control> ControlList = new vector<Control>();

            smap FocusMap = sys.sepam(Kay, ',');
            for (int i = 0; i < m_HtmlView.Controls.Count; i++)
            {
                Control Ctrl = m_HtmlView.Controls[i];
                if (sys.IsNullOrEmpty(Ctrl.Name)) continue;
                if(!FocusMap.find(Ctrl.Name)) continue;
                ControlList.Add(Ctrl);
            }
            return ControlList;
        }

        /// <summary>
        /// Returns the first direct child whose Name matches Kay exactly, or null when none does.
        /// </summary>
        public Control FindControl(string Kay)
        {
            for (int i = 0; i < m_HtmlView.Controls.Count; i++)
            {
                Control Ctrl = m_HtmlView.Controls[i];
                if (sys.IsNullOrEmpty(Ctrl.Name)) continue;     
                if (Ctrl.Name == Kay)return Ctrl;
            }
            return null;
        }

        public void SetEnable(string Kay,bool Enable)
        {
            vector<Control> ControlList = FiltControl(Kay);
            for (int i=0;i < ControlList.size();i++)
            {
                ControlList[i].Enabled = Enable;
            }
        }

        /// <summary>
        /// Focus is called on each match in turn. With several keys, the last control that can take
        /// focus keeps it. Buttons get AllowFocus first so that they can receive focus at all.
        /// </summary>
        public void SetFocus(string Kay)
        {
            vector<Control> ControlList = FiltControl(Kay);
            foreach (var Ctrl in ControlList.each())
            {
                if(Ctrl is SimpleButton)
                {
                    (Ctrl as SimpleButton).AllowFocus = true;
                }
                Ctrl.Focus();
            }
        }

        /// <summary>
        /// Fills only the controls whose Name is a key in Data. Named controls without an entry
        /// keep their current value.
        /// </summary>
        public void SetData(smap Data)
        {
            for(int i=0;i< m_HtmlView.Controls.Count; i++)
            {
                Control Ctrl = m_HtmlView.Controls[i];
                string Kay = Ctrl.Name;
                if (sys.IsNullOrEmpty(Kay)) continue;
                if (!Data.find(Kay)) continue;
                Control Edit = Ctrl;
                ModuControl.ControlData.SetText(Edit, Data[Kay]);
            }
        }

        /// <summary>
        /// Collects the text of every named child, including read-only and disabled ones, keyed by
        /// Name.
        /// </summary>
        public smap GetData()
        {
            smap Data = new smap();
            for (int i = 0; i < m_HtmlView.Controls.Count; i++)
            {
                Control Ctrl = m_HtmlView.Controls[i];
                string Kay = Ctrl.Name;
                if (sys.IsNullOrEmpty(Kay)) continue;
                Control Edit = Ctrl;
                Data.Add(Kay, ModuControl.ControlData.GetText(Edit));
            }
            return Data;
        }
    }
}
