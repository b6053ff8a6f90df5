/*
 * Drives the text entry where the cashier types payment input. The constructor asks the host form
 * to keep focus on the PayEnter field and creates an EditHandle, and OnEditViewCreate sets up that
 * field with a letter keyboard. Pressing Enter either saves the whole payment when the field is
 * empty or passes the text to the handle. PayNew and PayEdit reset the handle for a new pay type
 * or an existing payment and redraw the view.
 */
using ModuHandleMoney;
using ModuViewBind;
using TorteRia;
using System.Windows.Forms;
using ModuBase;
using DalsaRio;
using ModuHandlePay;
using NorleZo;

namespace DaltaTorPay
{
    //支付编辑
    internal class EditWidget
    {
        private IPayWidgetData m_PayInter;
        private EditHandle m_Handle;
        /// <summary>
        /// The field name is shared by the keep-focus setting, the edit style, the keyboard widget
        /// and every read or write of the typed value.
        /// </summary>
        private readonly string TextField = "PayEnter";
        //------------
        public EditWidget(IPayWidgetData Inter, BuyPayMoney Money)
        {
            this.m_PayInter = Inter;
            // Focus stays on the entry field, so typed or scanned input goes there.
            this.m_PayInter.GetViewFrom().SetKeepFocus(TextField);
            this.m_Handle = new EditHandle(Inter, Money);
        }
        //---------------------------------
        public ViewBind GetViewBind()
        {
            ViewBind tViewBind = new ViewBind();
            //----------------
            tViewBind.AddField(new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlView("EditView", OnEditViewCreate));
            //--------------
            return tViewBind;
        }
        //-------------------------------
        public void OnEditViewCreate(string kay, HtmlViewData HtmlView)
        {
            // The input method is turned off so keystrokes arrive as plain characters, and only
            // the Enter key is acted on.
            HtmlView.Control.SetEdit(this.TextField, new HtmlEditStyle()
            {
                FontSize=21,
                OnKeyDown= OnKeyDownEvent,
                ImeDisable = true
            });
            //---------------------
            HtmlView.Event.AddClick(OnItemClick);
            //--------------
            HtmlView.BindData(this.m_Handle.GetViewData());
            // The on-screen keyboard types into the same PayEnter field.
            HtmlView.AddWidget(new KeyBoardWidget(KeyBoardMode.Abc, this.TextField));
            //------------------
            HtmlView.SetTemplate(this.GetType().Assembly, "Widget.EditView");
        }
        //---------------------------------
        public void UpViewData()
        {
            HtmlViewData tHtmlView = this.m_PayInter.GetViewFrom().GetHtmlView("EditView");
            //--------------------
            EditEntityMeta tViewEntity = this.m_Handle.GetViewData();
            tHtmlView.BindData(tViewEntity);
            // The entry text is set on its own after binding, so the field shows the handle's
            // PayEnter value.
            tHtmlView.SetFieldValue(TextField, tViewEntity.PayEnter);
        }
        //--------------------------------
        private void OnKeyDownEvent(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Enter) return;
            this.OnEnter();
        }
        //---------------------------------
        private void OnEnter()
        {
            HtmlViewData tHtmlView = this.m_PayInter.GetViewFrom().GetHtmlView("EditView");
            //--------------------
            string tPayEnter = tHtmlView.GetFieldValue(TextField);
            // An empty field on Enter means the cashier is done, so the host saves the payment
            // instead of the handle parsing input.
            if (tPayEnter == "")
            {
                this.m_PayInter.PaySave();
                return;
            }
            // When the handle rejects the text, the field keeps it for correction; only accepted
            // input is cleared.
            if (!this.m_Handle.Enter(tPayEnter)) return;
            tHtmlView.SetFieldValue(TextField, "");
            //---------------
            if (this.m_Handle.IsFinish())
            {
                // Once the handle reports the payment finished, the button label changes to the
                // text for pay, so the next Enter on an empty field saves.
                tHtmlView.SetFieldValue("EnterName", "支付");
            }
        }
        //--------------------------------
        private void OnItemClick(string ID, HtmlEventArgs Event)
        {
            HtmlViewData tHtmlView = this.m_PayInter.GetViewFrom().GetHtmlView("EditView");
            //--------------------
            string tPayEnter = tHtmlView.GetFieldValue(TextField);
            // The current typed text goes along with the click so the handle can use it.
            this.m_Handle.ItemClick(ID, Event.Slot,tPayEnter);
        }
        //--------------------------------
        public void PayNew(PayTypeMeta PayType)
        {
            // Resets the handle for a new pay type and redraws; PayEdit does the same for an
            // existing payment.
            this.m_Handle.InitData(PayType);
            this.UpViewData();
        }
        //--------------------------------
        public void PayEdit(PayMeta PayInfo)
        {
            this.m_Handle.InitData(PayInfo);
            this.UpViewData();
        }
    }
}
