/*
 * Edits a purchase payment order. The user picks a supplier and links that supplier's confirmed
 * stock-in documents, then enters a write-off amount for each document and a discount, and the
 * form keeps the totals and the amount to pay in step. Every change to the supplier, discount, pay
 * field or a detail cell ends in UpOrderInfo. UpOrderInfo recomputes the totals from the detail
 * rows and writes them both to the screen and to m_Master. The Save item hands off to the base
 * view's confirm handler, and Apply is enabled only after SaveData succeeds, so confirmation
 * always works on the SID of a stored order.
 */
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandlePurc;
using ModuServiceControl;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;

namespace ModuServiceViewPurc
{
    internal class PurcPayEdit : OrderView<PurcPayMasterMeta, PurcPayDetailMeta, PurcPayOrder>
    {
        private ShopOpera m_ShopOpera;
        private PurcSuppOpera m_SuppOpera;
        /// <summary>
        /// Also returned from InitOpera as the view's order handler; it builds detail rows and
        /// saves and confirms the order.
        /// </summary>
        private PurcPayOrder m_PayOrder;
        private PurcAccountOpera m_AccountOpera;
        private PurcBankOpera m_BankOpera;
        /// <summary>
        /// Set only by the constructor that takes a purchase order; when present, InitNewData fills
        /// the supplier and details from it.
        /// </summary>
        private PurcOrderMasterMeta m_OrderInfo = null;
        /// <summary>
        /// Cached supplier account; UpOrderInfo fetches it again only when the selected supplier
        /// differs from the cached SuppNo.
        /// </summary>
        private PurcAccountMeta m_AccountInfo = null;

        public PurcPayEdit()
        {
            m_Title = "新开付款单";
        }

        public PurcPayEdit(PurcOrderMasterMeta Master)
        {
            this.m_Title = "新开付款单";
            this.m_OrderInfo = Master;
        }
        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="SID"></param>
        public PurcPayEdit(string SID):base(SID)
        {           
            m_Title = "付款编辑";
        }

        /// <summary>
        /// InitMenu and InitBind read m_ShopOpera and m_BankOpera, so they rely on these helpers
        /// being created here first, all on the shared m_Connect.
        /// </summary>
        protected override PurcPayOrder InitOpera(ConnectManag Connect)
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            m_SuppOpera = new PurcSuppOpera(m_Connect);
            m_PayOrder = new PurcPayOrder(m_Connect);
            m_AccountOpera = new PurcAccountOpera(m_Connect);
            m_BankOpera = new PurcBankOpera(m_Connect);
            return m_PayOrder;
        }

        protected override ListViewData GetDetailListView()
        {
            // The key must match the FieldListView declared as DetailList in InitBind.
            return m_ViewFrom.GetListView("DetailList");
        }

        protected override void InitMenu()
        {
            MenuBind Menu = new MenuBind();
            MenuBind.MenuGroup MGroup = Menu.AddMenuGroup("操作");
            // Apply starts disabled for new orders and is switched on by SaveData after a
            // successful save.
            MGroup.AddItem("保存", "Save", MenuBind.MenuImg.save, base.OnConfirm);
            MGroup.AddItem("确认付款", "Apply", MenuBind.MenuImg.apply, OnApplyData);
            MGroup = Menu.AddMenuGroup("开单信息");
            // The paying department list holds only StoreDepot shops.
            MGroup.AddComboBox("付款部门", "ShopNo", m_ShopOpera.GetShopMap(ShopType.StoreDepot), null);
            this.m_MenuBind = Menu;
        }

        protected override void InitBind()
        {
            ViewBind vBind = new ViewBind();
            // ArrearSum shows the supplier account balance set by UpOrderInfo or InitEditData;
            // picking another supplier fires OnSuppChanged.
            vBind.AddField(new FieldComboLook("供应商", "SuppNo", new PurcSuppLookUp(m_Connect), OnSuppChanged), new FieldEdit("应付款余额", "ArrearSum",FieldEdit.TextType.Numeric));
            vBind.AddField(new FieldEdit("应付金额", "SurpluAmt", FieldEdit.TextType.Numeric), new FieldEdit("本次核销", "MoneySum", FieldEdit.TextType.Numeric));

            ViewBind pBind = new ViewBind("支付信息");
            pBind.AddField(new FieldComboBox("付款账户", "BankNo", m_BankOpera.GetBankMap()));
            // UpOrderInfo recomputes PaySum as MoneySum minus FloatAmt, so a typed PaySum is
            // overwritten on the next recalculation.
            pBind.AddField(new FieldEdit("本次付款", "PaySum", OnPayChanged), new FieldEdit("优惠金额", "FloatAmt", OnPayChanged));
            pBind.AddField(new FieldEdit("备注", "MemoStr"));

            ViewBind fBind = new ViewBind("关联单据");
            fBind.AddField(new FieldButton("选择单据", "BuySelect", new FieldButton.ItemStyle() { Label = " " }, OnBuySelect));

            fBind.AddField(new FieldListView("关联单据", "DetailList", new smap(
                "StorExchNo", "单号",
                "StorInType", "单据类型",
                "SurpluAmt", "本次应付",
                "MoneyAmt", "本次核销"), OnDetailListCreate));

            vBind.AddTabbedField(pBind, fBind);

            m_ViewBind = vBind;
        }

        private void OnDetailListCreate(string kay, ListViewData ListView)
        {
            // Only MoneyAmt is made editable; each edited cell calls OnDetailChanged, which
            // recomputes the totals.
            ListView.Edit.SetEdit("MoneyAmt");
            ListView.Source.SetColumnDisplay("StorInType", PurcOpera.GetStorTypeMap());
            ListView.Edit.SetCallChanged(OnDetailChanged);
        }

        private void OnBuySelect(FieldEvent e)
        {
            string SuppNo = GetFieldValue("SuppNo");
            // A supplier is required because the query below filters stock-in documents by it.
            if (SuppNo == "")
            {
                ToastView.Show(this, "请先选择一个供应商！");
                return;
            }
            TabQuerySelectView.QueryData Query = new TabQuerySelectView.QueryData();
            Query.TabName = "Purc_StorMaster";
            Query.Column = new smap(
                "ExchNo", "单号",
                "InType", "单据类型",
                "Consume", "应付金额",
                "PaySum", "已付款",
                "OptTime", "时间");
            Query.Display.Add("InType", PurcOpera.GetStorTypeMap());
            Query.ExchKey = "ExchNo";
            Query.ExchName = "单号";
            Query.TimeKey = "OptTime";
            Query.TimeName = "时间";
            // Only documents of this supplier that are confirmed complete and of the two purchase
            // stock-in types are offered.
            Query.Where.Add("SuppNo", SuppNo);
            Query.Where.Add("State", PurcOrderState.确认完成);
            Query.Where.AddIn("InType", PurcStorType.采购入库, PurcStorType.采购优惠);
            TabQuerySelectView SelectView = new TabQuerySelectView(this.m_Connect, Query);
            // Cancelling the dialog leaves the current rows untouched.
            if (!SelectView.Show()) return;
            PurcStorMasterList StorList = new PurcStorMasterList(SelectView.GetCheckData());
            PurcPayDetailList Detail = m_PayOrder.NewDetailList(StorList);
            // The chosen documents replace the whole detail list rather than being added to it.
            m_ListView.SetData(Detail.ToVmap());
            UpOrderInfo();
        }

        private void OnSuppChanged(FieldEvent e, string Value)
        {
            // The IsInitDone guard stops change events raised while the form is loading from
            // clearing or recomputing data.
            if (!IsInitDone) return;
            // Linked documents belong to the previous supplier, so the list is cleared before the
            // totals are recomputed.
            m_ListView.SetData(new vmap());
            UpOrderInfo();
        }

        private void OnPayChanged(FieldEvent e, string Value)
        {
            if (!IsInitDone) return;
            UpOrderInfo();
        }

        private void OnDetailChanged(string Kay, smap Info, int RowHandle, ListViewData View)
        {
            UpOrderInfo();
        }

        /// <summary>
        /// Example: rows with MoneyAmt 300 and 200 give MoneySum 500; with FloatAmt 20, PaySum
        /// becomes 480, and SurpluAmt is the sum of the rows' payable amounts.
        /// </summary>
        private void UpOrderInfo()
        {
            vmap Detail = m_ListView.GetData();
            double SurpluAmt = Detail.GetSum("SurpluAmt");
            double MoneyAmt = Detail.GetSum("MoneyAmt");
            double FloatAmt = GetFieldValue("FloatAmt").ToDouble();
            double PaySum = MoneyAmt - FloatAmt;
            SetData(new smap("SurpluAmt", SurpluAmt.ToStr(), "MoneySum", MoneyAmt.ToStr(), "PaySum", PaySum.ToStr()));

            // The same values go into m_Master so the header carries what is displayed.
            m_Master.FloatAmt = FloatAmt;
            m_Master.MoneySum = MoneyAmt;
            m_Master.PaySum = PaySum;

            string SuppNo = GetFieldValue("SuppNo");
            // Fetching the account only on a change of supplier avoids a lookup on every cell
            // edit.
            if (m_AccountInfo == null || m_AccountInfo.SuppNo != SuppNo)
            {
                m_AccountInfo = m_AccountOpera.GetAccount(SuppNo);
                SetFieldValue("ArrearSum", m_AccountInfo.ArrearSum.ToStr());
            }
        }

        protected override void InitNewData(PurcPayMasterMeta Master)
        {
            if (m_OrderInfo != null)
            {
                // When opened from a purchase order, the supplier is fixed and locked, and the
                // details are built from that order.
                SetData(new smap("SuppNo", m_OrderInfo.SuppNo));
                m_ViewFrom.SetEnable("SuppNo", false);

                PurcPayDetailList Detail = m_PayOrder.NewDetailList(m_OrderInfo);
                SetDetailData(Detail.ToVmap());
                UpOrderInfo();
            }               

            // A new order cannot be confirmed until it has been saved.
            m_MenuBind.SetMenuEnabled("Apply", false);
        }

        protected override void InitEditData(PurcPayMasterMeta Master, BaseMetaList<PurcPayDetailMeta> Detail)
        {
            // When an existing order is loaded, the balance comes from its stored supplier and the
            // payable total from its detail rows.
            m_AccountInfo = m_AccountOpera.GetAccount(Master.SuppNo);
            SetFieldValue("ArrearSum", m_AccountInfo.ArrearSum.ToStr());

            double SurpluAmt = Detail.GetSum(s => s.SurpluAmt);
            SetFieldValue("SurpluAmt", SurpluAmt.ToStr());
        }

        protected override bool VerifData(PurcPayMasterMeta Master, vmap data)
        {
            // Checks run in order and stop at the first failure, each showing a message and
            // returning the result of ToastView.Show.
            if (Master.State == PurcOrderState.确认完成) return ToastView.Show(this, "该订单已确认过，无法修改！");
            if (Master.ShopNo == "") return ToastView.Show(this, "请先选择门店！");
            if (Master.SuppNo == "") return ToastView.Show(this, "请先选择供应商！");
            if (Master.PaySum < 0) return ToastView.Show(this, "实收金额不能小于0！");
            if (Master.MoneySum < 0) return ToastView.Show(this, "核销金额不能小于0！");
            if (Master.BankNo == "") return ToastView.Show(this, "请选择一个付款账号！");

            // At least one linked document is required.
            if (data.size() == 0) return ToastView.Show(this, "请先选择关联单据！");

            PurcPayDetailList Detail = new PurcPayDetailList(data);
            double SumMoney = 0;
            foreach (PurcPayDetailMeta Info in Detail.each())
            {
                // Each row must have MoneyAmt between 0 and its SurpluAmt; for example SurpluAmt
                // 100 with MoneyAmt 120 is rejected.
                if (Info.MoneyAmt < 0)
                {
                    return ToastView.Show(this, "关联单据中，核销金额不能小于0！");
                }
                else if (Info.SurpluAmt < Info.MoneyAmt)
                {
                    return ToastView.Show(this, "关联单据中，核销金额不能大于应付金额！");
                }
                SumMoney += Info.MoneyAmt;
            }
            // The header MoneySum must equal the row total, compared with sys.IsEqual rather than
            // ==.
            if (!sys.IsEqual(Master.MoneySum, SumMoney)) return ToastView.Show(this, "核销金额不匹配！");

            return true;
        }

        protected override bool SaveData(PurcPayMasterMeta Master, vmap data)
        {
            PurcPayDetailList Detail = new PurcPayDetailList(data);
            // On failure no message is shown here and the menu is unchanged, so Save stays
            // available.
            if (!m_PayOrder.SaveOrder(Master, Detail))
            {
                return false;
            }
            else
            {
                ToastView.Show(this, "保存成功！");
                // After a save, Save is disabled and Apply is enabled, so the next step is
                // confirmation.
                m_MenuBind.SetMenuEnabled("Save", false);
                m_MenuBind.SetMenuEnabled("Apply", true);
                return true;
            }
        }

        private void OnApplyData(string Kay)
        {
            string ErrMsg;
            // The message from VerifConfirm is shown unchanged; ConfirmOrder runs only when
            // verification passes.
            if (!m_PayOrder.VerifConfirm(m_Master.SID, out ErrMsg))
            {
                ToastView.Show(this, ErrMsg);
                return;
            }

            else if (!m_PayOrder.ConfirmOrder(m_Master.SID))
            {
                ToastView.Show(this, "确认失败!");
                return;
            }

            // Once confirmed, both actions are disabled; VerifData also rejects orders in the
            // confirmed state.
            m_MenuBind.SetMenuEnabled("Save", false);
            m_MenuBind.SetMenuEnabled("Apply", false);
            ToastView.Show(this, "确认成功!");
        }
    }
}
