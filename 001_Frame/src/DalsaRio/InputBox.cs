/*
 * A keyboard-style text prompt that accepts input only after optional caller-supplied checks pass.
 * Enter in the field and the confirm button both run OnSearch. OnSearch reads the text, runs the
 * verifiers, stores the accepted value in m_Input and closes the dialog; GetInput then returns
 * that value.
 */
using System.Windows.Forms;

using ModuBase;
using ModuConfig;

using ModuControl;
using TorteRia;
using ModuViewBox;

namespace DalsaRio
{
    public class TextInputBox : BaseHtmlView
    {
        TouchHtmlView m_ViewFrom;
        KeyBoardEntityMeta m_Entity;
        string m_Title;
        string m_Input = "";

        public TextInputBox(string Title)
        {
            m_Title = Title;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, m_Title, OnConfirm);
            m_ViewFrom.SetStyle(HtmlDialogStyle.KeyBoard);
            InitBind();
            SetFromSize(690, 630);
            AddViewFrom(m_ViewFrom);
        }

        /// <summary>
        /// Verifier contract: return false and set Err to the message that will be shown as a
        /// toast.
        /// </summary>
        public delegate bool DelegateVerifEvent(string Input, out string Err);
        DelegateVerifEvent OnVerifCall;

        public delegate bool DelegateVerifTagEvent(string Input, object Tag, out string Err);
        DelegateVerifTagEvent OnVerifTagCall;

        object m_Tag;

        public void SetVerif(DelegateVerifEvent Call)
        {
            OnVerifCall = Call;
        }

        /// <summary>
        /// The tag is handed back to the verifier on every call, so one verifier can serve several
        /// prompts.
        /// </summary>
        public void SetVerif(DelegateVerifTagEvent Call, object Tag)
        {
            OnVerifTagCall = Call;
            m_Tag = Tag;
        }

        public void SetInput(string Input)
        {
            m_Input = Input;
        }

        public string GetInput()
        {
            return m_Input;
        }

        private void InitBind()
        {
            m_Entity = new KeyBoardEntityMeta();
            m_ViewFrom.AddWidget(new KeyBoardWidget(KeyBoardMode.Abc));
            m_ViewFrom.GetHtmlView().Control.SetEdit("Text", new HtmlEditStyle { FontSize = 21, OnKeyDown = OnKeyDownEvent, ImeDisable = true });
            m_ViewFrom.BindData(m_Entity);
        }

        private void OnSearch()
        {
            string Input = m_ViewFrom.GetHtmlView().GetFieldValue("Text");
            // Empty input is ignored without a message.
            if (sys.IsNullOrEmpty(Input)) return;

            string Err;
            // When both verifiers are set they run in order, and the first failure shows its Err
            // and keeps the dialog open. The tagged verifier is reached only if the plain one
            // passes or is absent.
            if (OnVerifCall != null && !OnVerifCall(Input, out Err))
            {
                ToastView.Show(this, Err);
            }
            else if (OnVerifTagCall != null && !OnVerifTagCall(Input, m_Tag, out Err))
            {
                ToastView.Show(this, Err);
            }
            else
            {
                m_Input = Input;
                HideView(true);
            }
        }

        private void OnKeyDownEvent(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;

            OnSearch();
        }

        private bool OnConfirm()
        {
            OnSearch();
            // Always returns false; acceptance and closing happen only through HideView(true) in
            // OnSearch.
            return false;
        }
    }
}
