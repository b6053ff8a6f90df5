/*
 * Modal dialog that collects products to add for a purchasing shop. It shows a shop selector plus
 * the manual entry widget's tabs, preloaded with the given master values. On confirm it stores the
 * widget's product list for the caller to read through GetMasterList.
 */
using System;

using ModuBase;
using ModuHandleBase;
using ModuHandlePurc;
using ModuServiceView;
using ModuViewBox;
using ModuViewForm;
using ModuViewBind;
using ModuControl;

namespace ModuServiceViewPurc
{
    /// <summary>
    /// 采购商品入库,Dialog
    /// </summary>
    class PurcImportAdd : BaseBox
    {
        private FormSimpEdit m_ViewFrom;
        private ImportManuaWidget m_ManuaWidget;

        private ShopOpera m_ShopOpera;
        private smap m_MasterInfo;          // 基本信息
        private PurcSourceMasterList m_SourceList;    // 采购信息

        /// <summary>
        /// 构建函数
        /// </summary>
        /// <param name="Master">添加商品基本信息</param>
        public PurcImportAdd(smap Master)
        {
            m_MasterInfo = Master;
        }

        protected override bool Show()
        {
            // The form must exist before InitBind, because the widget is constructed with it.
            m_ViewFrom = new FormSimpEdit("添加商品");

            InitBind();
            // Product list is loaded only after InitBind has created the widget.
            InitData();

            m_ViewFrom.SetViewSize(1000, 700);
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            m_ViewFrom.SetData(m_MasterInfo);

            return AddDialog(m_ViewFrom);
        }

        private void InitBind()
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            m_ManuaWidget = new ImportManuaWidget(m_Connect, this, m_ViewFrom);

            ViewBind View = new ViewBind();
            View.AddField(new FieldEdit("采购门店", "ShopNo", m_ShopOpera.GetShopMap(ShopType.Purc))); 
            View.AddTabbedField(m_ManuaWidget.GetViewBind());

            m_ViewFrom.Init(View);
        }

        private void InitData()
        {
            m_ManuaWidget.UpProdList();
        }

        /// <summary>
        /// 获取添加信息
        /// </summary>
        /// <returns></returns>
        public PurcSourceMasterList GetMasterList()
        {
            // Null until a confirm with at least one product has succeeded.
            return m_SourceList;
        }

        private Boolean OnConfirm()
        {
            PurcSourceMasterList Source = m_ManuaWidget.GetData();
            // An empty product list is rejected with a toast, returning that call's result and
            // leaving m_SourceList unchanged.
            if (Source.size() == 0) return ToastView.Show(m_ViewFrom, "请至少输入一个商品!");
            m_SourceList = Source;

            return true;
        }
    }
}
