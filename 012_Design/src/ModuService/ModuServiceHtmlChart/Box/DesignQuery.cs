/*
 * Shows a dialog that edits one DesignQueryMeta: a name and sort header, an SQL tab and a tab of
 * section settings. Show builds the layout, loads the meta's values and opens the dialog.
 * OnConfirm requires a non-empty SQL that passes DBCalcuSql.VerifSQL before writing the data back.
 */
using ModuBase;
using ModuHandleBI;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;
using System.Data;

namespace ModuServiceHtmlChart.Box
{
    class DesignQuery : BaseBox
    {
        private ViewBind m_ViewBind;
        private FormSimpEdit m_ViewFrom;

        /// <summary>
        /// The caller passes this in, and OnConfirm updates it in place.
        /// </summary>
        private DesignQueryMeta m_Query;

        public DesignQuery(DesignQueryMeta Query)
        {
            m_Query = Query;
        }

        protected override bool Show()
        {
            InitBind();
            m_ViewFrom = new FormSimpEdit("查询语句");
            m_ViewFrom.Init(m_ViewBind);
            m_ViewFrom.SetViewSize(800, 600);
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            InitData();
            return AddDialog(m_ViewFrom);
        }

        private void InitBind()
        {
            ViewBind ViewOne = new ViewBind();
            ViewOne.AddField(new FieldEdit("名称", "Name")
                , new FieldEdit("排序", "Sort"));

            ViewBind ViewTwo = new ViewBind("SQL");
            ViewTwo.AddField(new FieldMemo("", "Sql"), null);

            ViewBind ViewThr = new ViewBind("其他");
            ViewThr.AddField(new FieldComboBox("分段查询", "SectionType", DesignOpera.GetSectionTypeMap(), new FieldComboBox.ItemStyle() { DefaultOne = true }), null);
            ViewThr.AddField(new FieldEdit("分段间隔", "SectionSpace"), null);
            ViewThr.AddField(new FieldEdit("时间字段", "SectionTime"), null);
            ViewThr.AddField(new FieldEdit("汇总主键", "SectionKay"), null);
            // SectionTime is paired with both Section and SumSection, while SectionKay is paired
            // only with SumSection.
            ViewThr.SetLimitShow("SectionTime", "SectionType", DesignSectionType.Section, DesignSectionType.SumSection);
            ViewThr.SetLimitShow("SectionKay", "SectionType", DesignSectionType.SumSection);

            ViewOne.AddTabbedField(ViewTwo, ViewThr);
            ViewOne.SetNoNull("Name");
            m_ViewBind = ViewOne;
        }

        private void InitData()
        {
            m_ViewFrom.SetData(m_Query.GetValue());
        }

        private bool OnConfirm()
        {
            smap pData = m_ViewFrom.GetData();

            // An empty SQL is rejected before VerifSQL runs, and the meta is written only when
            // both checks pass.
            if (pData["Sql"] == "")
                return ToastView.Show(this, "SQL 不能为空！");

            string sMessage;
            if (!DBCalcuSql.VerifSQL(pData["Sql"], out sMessage))
                return ToastView.Show(this, sMessage);
            m_Query.SetValue(pData);
            return true;
        }
    }
}
