/*
 * Two card-password dialogs. CardPassEditBox sets a new password in two passes: the first entry is
 * stored, the form asks again, and the dialog closes with success only when both entries match;
 * callers read the result with GetPass. CardPassVerifBox checks an entered password against the
 * card through CardVerif.VerifPass and closes on success. Both dialogs bind a CardPassEntityMeta
 * whose Title, and Next for the editor, drive the prompt text.
 */
using System.Windows.Forms;

using ModuBase;
using ModuCloud;
using ModuConfig;

using ModuViewBox;
using TorteRia;
using ModuControl;

using ModuHandleBase;
using ModuHandleCard;

namespace DalsaRio
{
    public class CardPassEditBox : BaseHtmlView
    {
        TouchHtmlView m_ViewFrom;

        CardPassEntityMeta m_Entity;
        /// <summary>
        /// Holds the first entry between the two passes; after a successful match it equals the
        /// confirmed password.
        /// </summary>
        string m_Pass;

        public CardPassEditBox(CardInfoMeta CardInfo)
        {
            m_Entity = new CardPassEntityMeta();
            m_Entity.SetValue(CardInfo);
        }

        public CardPassEditBox()
        {
            m_Entity = new CardPassEntityMeta();
        }

        public string GetPass()
        {
            return m_Pass;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "卡密码设置");
            m_ViewFrom.SetStyle(HtmlDialogStyle.KeyBoard);
            InitBind();
            SetFromSize(560, 350);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_Entity.Title = "请设置一个密码";
            m_Entity.Next = "下一步";

            HtmlViewData HtmlView = m_ViewFrom.GetHtmlView();

            m_ViewFrom.AddClick("Cancel", OnCancel);
            m_ViewFrom.AddClick("Confirm", OnConfirm);

            HtmlView.Control.SetPass("Pass", new HtmlEditStyle { FontSize = 21, OnKeyDown = OnKeyDownEvent });
            HtmlView.Focus.SetDisableIme();
            HtmlView.Focus.SetDefaultFocus("Pass");
            m_ViewFrom.BindData(m_Entity);
        }

        private void Confirm(string Pass)
        {
            // The Next label doubles as the step marker: 下一步 means the first pass, and anything
            // else means the repeat pass.
            if (m_Entity.Next == "下一步")
            {
                m_Pass = Pass;

                m_Entity.Title = "请再输一次密码";
                m_Entity.Next = "确定";
                // Clears both the entity and the field so the repeat entry starts empty.
                m_Entity.Pass = "";
                m_ViewFrom.SetFieldValue("Pass", "");
                m_ViewFrom.RefreshData();

            }
            else
            {
                // A mismatch keeps the dialog on the repeat step, so the user retries the second
                // entry against the stored first one.
                if (m_Pass != Pass)
                {
                    ToastView.Show(this, "两次密码输入不一致！");
                }
                else HideView(true);
            }
        }

        private void OnKeyDownEvent(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;

            // Enter on an empty field does nothing, while the Confirm button instead shows an
            // empty-password toast.
            if (Value == "") return;

            Confirm(Value);
        }

        private void OnConfirm(object ID, HtmlEventArgs Event)
        {
            string Pass = m_ViewFrom.GetHtmlView().GetFieldValue("Pass");
            if (sys.IsNullOrEmpty(Pass))
            {
                ToastView.Show(this, "密码不能为空！");
            }
            else Confirm(Pass);
        }

        private void OnCancel(object ID, HtmlEventArgs Event)
        {
            HideView(false);
        }
    }

    class CardPassVerifBox : BaseHtmlView
    {
        TouchHtmlView m_ViewFrom;
        CardPassEntityMeta m_Entity;
        CardInfoMeta m_CardInfo;

        public CardPassVerifBox(CardInfoMeta CardInfo)
        {
            m_CardInfo = CardInfo;
            m_Entity = new CardPassEntityMeta();
            m_Entity.SetValue(CardInfo);
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "密码验证", OnConfirm);
            InitBind();
            SetFromSize(500, 300);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_Entity.Title = "请输入会员卡密码";

            m_ViewFrom.GetHtmlView().Control.SetPass("Pass", new HtmlEditStyle { FontSize = 21, OnKeyDown = OnKeyDownEvent,NullText="请输入卡密码", ImeDisable = true });
            m_ViewFrom.GetHtmlView().Focus.SetDefaultFocus("Pass");
            m_ViewFrom.BindData(m_Entity);
        }

        private void OnKeyDownEvent(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;

            if (Value == "") return;

            // Enter reuses the same checks as the confirm callback and closes the dialog only when
            // they pass.
            if (OnConfirm() !=true) return;

            HideView(true); 
        }

        /// <summary>
        /// Confirm callback: returns false with a toast for an empty or wrong password, and true
        /// otherwise.
        /// </summary>
        private bool OnConfirm()
        {
            string Pass =  m_ViewFrom.GetFieldValue("Pass");
            if (sys.IsNullOrEmpty(Pass))
            {
                ToastView.Show(this, "密码不能为空！");
                return false;
            }

            // The password is verified against the card passed to the constructor.
            if (CardVerif.VerifPass(Pass,m_CardInfo) != true)
            {
                ToastView.Show(this, "密码错误！");
                return false;
            }

            return true;
        }
    }
}
