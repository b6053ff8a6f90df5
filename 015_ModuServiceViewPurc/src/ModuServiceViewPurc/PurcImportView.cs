/*
 * Dialog that gathers purchase sources from two tabs, ImportNeedWidget and the manual-entry
 * widget, for one shop. Changing the supplier clears the need tab and reloads the manual product
 * list. On confirm, the sources from both tabs are combined. The shop, sources and supplier are
 * stored only if the shop is set and at least one source exists; until then the getters return
 * null.
 */
using ModuBase;
using ModuViewForm;
using ModuViewBind;
using ModuServiceView;
using ModuServiceControl;
using ModuHandleBase;
using ModuHandlePurc;
using ModuHandleSyem;
using ModuViewBox;

namespace ModuServiceViewPurc
{
    //导入单据
    class PurcImportView: BaseBox
    {
        private FormSimpEdit m_ViewFrom;
        private ImportNeedWidget m_NeedWidget;
        private ImportManuaWidget m_ManuaWidget;
        private ShopOpera m_ShopOpera;
        private PurcSourceMasterList m_SourceList;
        private string m_ShopNo;
        private string m_SuppNo;
        //界面显示
        protected override bool Show()
        {
            m_ViewFrom = new FormSimpEdit("导入单据");
            //绑定界面
            InitBind();
            m_ViewFrom.SetViewSize(1000, 700);
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            return AddDialog(m_ViewFrom);
        }
        //界面绑定
        private void InitBind()
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            // Both widgets share this dialog's form, and their views become the two tabs below.
            m_NeedWidget = new ImportNeedWidget(m_Connect, m_ViewFrom);
            m_ManuaWidget = new ImportManuaWidget(m_Connect, this, m_ViewFrom);
            ViewBind Gp = new ViewBind();
            Gp.AddField(new FieldComboBox("采购门店", "ShopNo", m_ShopOpera.GetShopMap(ShopType.Curr), new FieldComboBox.ItemStyle() { DefaultOne = true })
                , new FieldButtonEdit("供应商", "SuppInfo", new SuppSelectView(m_Connect), OnSuppChanged)
                );
            Gp.AddTabbedField(m_NeedWidget.GetViewBind(),  m_ManuaWidget.GetViewBind());
            m_ViewFrom.Init(Gp);
            //加载商品
            m_ManuaWidget.UpProdList();
            return;
        }
        //供应商变化
        private void OnSuppChanged(FieldEvent e, string Value)
        {
            // Need data is cleared, not reloaded, when the supplier changes, while the manual list
            // is rebuilt with the new supplier filter.
            m_NeedWidget.ClearData();
            m_ManuaWidget.UpProdList();
            return;
        }
        //获取门店
        public string GetShopNo()
        {
            return m_ShopNo;
        }
        //获取供应商
        public string GetSuppNo()
        {
            return m_SuppNo;
        }
        //获取需求单
        public PurcSourceMasterList GetMasterList()
        {
            return m_SourceList;
        }
        //点击确定
        private bool OnConfirm()
        {
            smap cKeay = m_ViewFrom.GetData();
            //采购门店
            string ShopNo = m_ViewFrom.GetFieldValue("ShopNo");
            if (ShopNo == "")
            { return ToastView.Show(m_ViewFrom, "请先选择一个采购门店!"); }
            PurcSourceMasterList List = new PurcSourceMasterList();
            // Need-tab sources come first, followed by at most one manual source.
            List.AddRange(m_NeedWidget.GetData());
            List.AddRange(m_ManuaWidget.GetData());
            if (List.size() == 0)
            { return ToastView.Show(m_ViewFrom, "请至少选择一个单据!"); }
            // Results are written only after validation passes, so a failed confirm leaves earlier
            // values in place.
            m_ShopNo = ShopNo;
            m_SourceList = List;
            // The supplier is kept as entered. There is no single-supplier check here, so the
            // value can be a comma-separated list or empty.
            m_SuppNo = m_ViewFrom.GetFieldValue("SuppInfo");
            return true;
        }

    }
}
