/*
 * Dialog for entering purchase items by hand for exactly one supplier and one shop. It hosts a
 * single ImportManuaWidget tab and reloads that tab's product list on open and on every supplier
 * change. On confirm it checks the supplier, the shop and that some item has a quantity. It then
 * keeps the widget's single source record and the supplier number for the caller's getters, which
 * return null before a successful confirm.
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
    //导入商品
    class PurcImportProd: BaseBox
    {
        private FormSimpEdit m_ViewFrom;
        private ImportManuaWidget m_ManuaWidget;
        private ShopOpera m_ShopOpera;
        private PurcSourceMasterMeta m_SourceInfo;
        private string m_SuppNo;
        //界面显示
        protected override bool Show()
        {
            m_ViewFrom = new FormSimpEdit("手动录入");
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
            // The widget is created before GetViewBind is called on it and receives this dialog as
            // its box.
            m_ManuaWidget = new ImportManuaWidget(m_Connect, this, m_ViewFrom);
            ViewBind Gp = new ViewBind();
            Gp.AddField(new FieldComboBox("采购门店", "ShopNo", m_ShopOpera.GetShopMap(ShopType.Curr), new FieldComboBox.ItemStyle() { DefaultOne = true })
                , new FieldButtonEdit("供应商", "SuppInfo", new SuppSelectView(m_Connect, SuppSelectRange.Purc), OnSuppChanged)
                );
            Gp.AddTabbedField(m_ManuaWidget.GetViewBind());
            m_ViewFrom.Init(Gp);
            //加载商品
            m_ManuaWidget.UpProdList();
            return;
        }
        //供应商变化
        private void OnSuppChanged(FieldEvent e, string Value)
        {
            m_ManuaWidget.UpProdList();
            return;
        }
        //获取单据
        public PurcSourceMasterMeta GetMasterInfo()
        {
            return m_SourceInfo;
        }
        //获取供应商
        public string GetSuppNo()
        {
            return m_SuppNo;
        }
        //点击确定
        private bool OnConfirm()
        {
            smap cKeay = m_ViewFrom.GetData();
            string Supp = m_ViewFrom.GetFieldValue("SuppInfo");
            if (Supp == "")
            { return ToastView.Show(m_ViewFrom, "请先选择一个供应商!"); }
            // A comma in SuppInfo means several suppliers were chosen, which this dialog rejects.
            if (sys.separ(Supp, ',').size() > 1)
            { return ToastView.Show(m_ViewFrom, "只能选择一个供应商!"); }
            //采购门店
            string ShopNo = m_ViewFrom.GetFieldValue("ShopNo");
            if (ShopNo == "")
            { return ToastView.Show(m_ViewFrom, "请先选择一个采购门店!"); }
            PurcSourceMasterList cList = m_ManuaWidget.GetData();
            if (cList.size() == 0)
            { return ToastView.Show(m_ViewFrom, "请至少选择一个商品!"); }
            // The widget's GetData yields at most one master, and the size check above makes sure
            // there is one.
            m_SourceInfo = cList.GetTop();
            // After the checks, this is the single supplier number.
            m_SuppNo = sys.separ(Supp, ',').GetTop();
            return true;
        }

    }
}
