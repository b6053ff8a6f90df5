/*
 * Edits one data source definition by splitting its form across seven handler objects, each adding
 * a tab to a shared ViewBind. InitBind creates the handlers that need the connection or design
 * info and lets every handler add its tab. InitData then loads the source's values and hands each
 * handler the dialog, the form, and either the whole source or one of its lists. On confirm, the
 * form data and the field and loop lists gathered by their handlers are written back to the
 * source.
 */
using DevExpress.XtraEditors;
using ModuBase;
using ModuData;
using ModuHandleBI;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;

namespace ModuServiceHtmlChart.Box
{
    class DesignSource : ModuServiceView.BaseBox
    {
        private ViewBind m_ViewBind;
        private FormSimpEdit m_ViewFrom;

        private DesignInfoMeta m_DesignInfo;

        private DesignSourceMeta m_Source;
        private Handle.HandleReport m_HandleReport;
        private Handle.HandleOrder m_HandleOrder;
        /// <summary>
        /// These four handlers need no connection or design info, so they are built with the box.
        /// The report, order and loop handlers wait for InitBind, which passes them m_Connect or
        /// m_DesignInfo.
        /// </summary>
        private Handle.HandleSystem m_HandleSystem = new Handle.HandleSystem();
        private Handle.HandleQuery m_HandleQuery = new Handle.HandleQuery();
        private Handle.HandleField m_HandleField = new Handle.HandleField();
        private Handle.HandleExtend m_HandleExtend = new Handle.HandleExtend();
        private Handle.HandleLoop m_HandleLoop;

        public DesignSource(DesignSourceMeta Source, DesignInfoMeta Info)
        {
            m_Source = Source;
            m_DesignInfo = Info;
        }

        protected override bool Show()
        {
            InitBind();
            m_ViewFrom = new FormSimpEdit("数据集");
            m_ViewFrom.Init(m_ViewBind);
            m_ViewFrom.SetViewSize(800, 600);
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            InitData();
            return AddDialog(m_ViewFrom);
        }

        private void InitBind()
        {
            m_HandleReport = new Handle.HandleReport(m_Connect, m_DesignInfo);
            m_HandleOrder = new Handle.HandleOrder(m_Connect, m_DesignInfo);
            m_HandleLoop = new Handle.HandleLoop(m_DesignInfo);

            ViewBind ViewOne = new ViewBind();
            ViewOne.AddField(new FieldEdit("名称", "Name"), new FieldComboBox("类型", "Type", DesignOpera.GetSourceTypeMap(), new FieldComboBox.ItemStyle() { DefaultOne = true }));

            ViewBind ViewTwo = new ViewBind("报表", "ViewReport");
            m_HandleReport.AddView(ViewTwo);
            ViewBind ViewThr = new ViewBind("订单", "ViewOrder");
            m_HandleOrder.AddView(ViewThr);
            ViewBind ViewFou = new ViewBind("关联", "ViewSystem");
            m_HandleSystem.AddView(ViewFou);
            ViewBind ViewFiv = new ViewBind("查询", "ViewQuery");
            m_HandleQuery.AddView(ViewFiv);
            ViewBind ViewSix = new ViewBind("字段", "ViewField");
            m_HandleField.AddView(ViewSix);
            ViewBind ViewSevn = new ViewBind("扩展");
            m_HandleExtend.AddView(ViewSevn);
            ViewBind ViewEigt = new ViewBind("其他");
            m_HandleLoop.AddView(ViewEigt);

            // The Report, Order and System tabs each belong to one source Type, while Query and
            // Field both belong to Custom. The extend and other tabs carry no key and no
            // SetLimitShow, so they are not tied to Type.
            ViewOne.AddTabbedField(ViewTwo, ViewThr, ViewFou, ViewFiv, ViewSix, ViewSevn, ViewEigt);
            ViewOne.SetNoNull("Name");
            ViewOne.SetLimitShow("ViewReport", "Type", DesignSourceType.Report);
            ViewOne.SetLimitShow("ViewOrder", "Type", DesignSourceType.Order);
            ViewOne.SetLimitShow("ViewSystem", "Type", DesignSourceType.System);
            ViewOne.SetLimitShow("ViewQuery", "Type", DesignSourceType.Custom);
            ViewOne.SetLimitShow("ViewField", "Type", DesignSourceType.Custom);

            m_ViewBind = ViewOne;
        }

        private void InitData()
        {
            // Values are set on the form before the handlers' Init calls. The report, order and
            // system handlers get the whole source; the rest get only their own list.
            m_ViewFrom.SetData(m_Source.GetValue());
            m_HandleReport.Init(this, m_ViewFrom, m_Source);
            m_HandleOrder.Init(this, m_ViewFrom, m_Source);
            m_HandleSystem.Init(this, m_ViewFrom, m_Source);
            m_HandleQuery.Init(this, m_ViewFrom, m_Source.QueryList);
            m_HandleExtend.Init(this, m_ViewFrom, m_Source.ExtendList);
            m_HandleField.Init(this, m_ViewFrom, m_Source.FieldList);
            m_HandleLoop.Init(this, m_ViewFrom, m_Source.LoopList);
        }

        private bool OnConfirm()
        {
            smap pData = m_ViewFrom.GetData();
            m_Source.SetValue(pData);
            // Besides the form values, only FieldList and LoopList are read back from handlers
            // here.
            m_Source.FieldList = m_HandleField.GetFieldLis();
            m_Source.LoopList = m_HandleLoop.GetFieldLis();
            return true;
        }

    }

}
