/*
 * Runs the shift handover screen. A ShiftHandle loads the current shift's cash rows, which the
 * user can edit, and the ShiftModeType config decides whether a detail list appears beside them.
 * Confirming runs the handle's checks, then the RareShiftBank dialog, then SaveShift, optional
 * printing and a restart. The same RareShiftCashList object is bound here, edited through row
 * clicks, passed to the bank dialog and saved by the handle.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuHandleBase;
using ModuData;
using NorleZo;
using DaltaTorRare.Shift;
using TorteRia;
using ModuHandlePrint;
using ModuPrint;
using ModuHandlePay;
using ModuHandleCorp;
using ModuHandleRare;
using DalsaRio;
using ModuViewBind;
using ModuViewBox;

namespace DaltaTorRare
{
    class RareShiftView: BaseView
    {
        TouchSimpHandle m_ViewFrom;
        ShiftHandle m_Handle;
        /// <summary>
        /// Kept from OnCreateShiftList so OnShiftTurnEdit can redraw the list after changing a row.
        /// </summary>
        HtmlListData m_ShiftList;
        SyemOpera m_SyemOpera;
        public override void InitControl()
        {
            m_ViewFrom = new TouchSimpHandle(this);          
            InitBind();
            AddViewFrom(m_ViewFrom);
        }
        private void InitBind()
        {
            m_SyemOpera = new SyemOpera(m_Connect);
            m_Handle = new ShiftHandle(m_Connect);
            string ShiftTime = m_Handle.GetShiftTime();
            HeadViewBind HeadBind = new HeadViewBind();
            HeadBind.AddTitle("班次交接-"+ ShiftTime, OnBackClick);            
            m_ViewFrom.SetHeadView(HeadBind);
            // Mode 0 shows the cash list under the "ShiftList" field plus a detail list in a right
            // pane 380 wide. Any other mode binds the cash list under "ShiftHide" and shows no
            // detail pane.
            if (m_SyemOpera.GetConfigInt("ShiftModeType") == 0)
            {
                ViewBind PaneBind = new ViewBind();
                PaneBind.AddField(new FieldHtmlList("ShiftList", OnCreateShiftList));
                m_ViewFrom.SetPaneView(PaneBind);
                ViewBind RightBind = new ViewBind();
                RightBind.AddField(new FieldHtmlList("DetailList", OnCreateDetailList));
                m_ViewFrom.SetRightView(RightBind);
                m_ViewFrom.SetRightWidth(380);
            }
            else
            {
                ViewBind PaneBind = new ViewBind();
                PaneBind.AddField(new FieldHtmlList("ShiftHide", OnCreateShiftList));
                m_ViewFrom.SetPaneView(PaneBind);
            }
            FootViewBind FootBind = new FootViewBind();
            FootBind.AddButton("确认交接", "Confirm", OnConfirm);
            m_ViewFrom.SetPaneFoot(FootBind);
        }
        private void OnCreateShiftList(string kay, HtmlListData HtmlList)
        {
            HtmlList.Event.AddClick("TurnEdit", OnShiftTurnEdit);
            // GetShiftList recomputes every row's DiffAmt before returning the handle's list.
            HtmlList.BindData(m_Handle.GetShiftList());
            m_ShiftList = HtmlList;
        }
        private void OnShiftTurnEdit(string ID, HtmlEventArgs Event)
        {
            RareShiftCashMeta Meta = Event.Meta as RareShiftCashMeta;
            NumInputBox InputBox = new NumInputBox("上缴", Meta.TurnAmt);
            if (!InputBox.ShowDialog(this))
                return;
            // If the input dialog is cancelled, the method returns earlier and the row is left
            // unchanged.
            Meta.TurnAmt = InputBox.GetInput();
            // Same formula as ShiftHandle.GetShiftList. For example, TurnAmt 500, Balance 520 and
            // SpareAmt 20 give DiffAmt 0.
            Meta.DiffAmt = Meta.TurnAmt - Meta.Balance + Meta.SpareAmt;
            m_ShiftList.RefreshData();
        }
        private void OnCreateDetailList(string kay, HtmlListData HtmlList)
        {
            HtmlList.Event.AddClick("Nav",OnDetailNavClick);
            HtmlList.Event.AddClick("Print", OnPrint);
            HtmlList.BindData(m_Handle.GetShiftDetail());
            HtmlList.Template.SetItemTemplate(OnDetailTemplate);
        }
        private string OnDetailTemplate(int Row, BaseMeta Meta)
        {
            // The first row renders with the "head" template and every later row with "default".
            if (Row == 0)
                return "head";
            return "default";
        }
        private void OnDetailNavClick(string ID, HtmlEventArgs Event)
        {
            DetailEntityMeta Data = Event.Meta as DetailEntityMeta;
            // This only flips the flag, which DetailEntityMeta.Icon reads.
            Data.IsDown = !Data.IsDown;
        }
        private void PrintShift(string ShiftSID)
        {
            m_Handle.PrintShift(ShiftSID);  
            WaitView.Show(this);
            WaitView.SetDescription("正在打印结账单...");
            // The calling thread blocks for six seconds while the wait view is shown, and then the
            // view is hidden.
            System.Threading.Thread.Sleep(6000);
            WaitView.Hide();
        }
        private void OnConfirm(string ID, HtmlEventArgs Event)
        {
            string Err;
            // The difference check runs only when ShiftModeType is 2. Rows whose handed-in amount
            // doesn't balance are listed by pay name.
            if (m_SyemOpera.GetConfigInt("ShiftModeType") == 2)
            {
                vstring Diff = m_Handle.GetShiftDiff();
                if (Diff.size() > 0)
                {
                    // A yes answer means the user wants to re-enter amounts, so nothing is
                    // verified or saved.
                    if (MessageView.Confirm(Diff.ToStr(",") + "\n上缴金额有差异，是否重新输入？"))
                        return;
                }
            }
            if (!m_Handle.VerifShift(out Err))
            {
                ToastView.Show(this, Err);
                return;
            }
            // The dialog gets the handle's own list, so SaveShift saves those same rows.
            RareShiftBank Bank = new RareShiftBank(m_Handle.GetShiftList());
            if (!Bank.ShowDialog(this, "上缴确认"))
                return;
            RareShiftMasterMeta Meta =  m_Handle.SaveShift(out Err);
            if (Meta == null)
            {
                ToastView.Show(this, Err);
            }
            else
            {
                // Prints using the ShiftSID of the newly saved master.
                if (m_SyemOpera.GetConfigBool("ShiftAutoPrint"))
                {
                    PrintShift(Meta.ShiftSID);
                }
                MessageView.Confirm("交接成功,请重新登录软件！");
                // The restart follows the message on both the printing and the non-printing path.
                m_ManageView.Restart();
            }
        }
        private void OnPrint(string ID, HtmlEventArgs Event)
        {
            // Prints the current shift from Config, not a newly saved master.
            PrintShift(Config.ShiftSID);
        }
        private void OnBackClick(string ID, HtmlEventArgs Event)
        {
            base.BackView();
        }
    }
}
