/*
 * Lists analysis designs from Analy_DesignInfo, keyed by SID, beside a category tree from
 * Analy_DesignCate. FormViewMultList drives the list through the HandleInter methods: CreateView
 * sets the columns, and AddData and EditData open a DesignListEdit. The design menu opens the
 * designer for the selected row.
 */
using ModuBase;
using ModuBind;
using ModuServiceBI;
using ModuServiceView;
using ModuViewBind;
using ModuViewForm;
using ModuControl;
using ModuHandleReport;

namespace ModuServiceHtmlChart
{
    class DesignListView : BaseView, FormViewMultList.HandleInter
    {
        private FormViewMultList m_FormView;
        private MenuBind m_MenuBind;

        private TableBind m_TableCate;
        private ViewBind m_ViewCate;

        private TableBind m_TableItem;

        public override void Show()
        {
            // Menu and bindings are built before the form because InitCate and Init take them as
            // arguments.
            this.InitMenu();
            this.InitBind();

            m_FormView = new FormViewMultList("分析报表管理");

            m_FormView.InitCate(m_ViewCate, m_TableCate);
            m_FormView.Init(this, m_TableItem, this.m_MenuBind);

            AddChildForm(m_FormView);
        }

        private void InitBind()
        {
            this.m_TableCate = new TableBind("Analy_DesignCate", "CateNo", "CateName", this.m_Connect);
            m_TableCate.SetParentKey("PareNo");

            var viewCate = new ViewBind();
            viewCate.AddField(new ModuViewBind.FieldEdit("类别编号", "CateNo", ModuViewBind.FieldEdit.TextType.QWER));
            viewCate.AddField(new ModuViewBind.FieldEdit("类别名称", "CateName", ModuViewBind.FieldEdit.TextType.QWER));
            this.m_ViewCate = viewCate;

            this.m_TableItem = new TableBind("Analy_DesignInfo", "SID", this.m_Connect);
        }

        private void InitMenu()
        {
            var menu = new MenuBind();

            var group = menu.AddMenuGroup("设计");
            group.AddItem("设计器", "Design", ModuViewBind.MenuBind.MenuImg.Config, this.OnDesign);

            this.m_MenuBind = menu;
        }

		void FormViewMultList.HandleInter.CreateView(ListViewData ListView)
		{
			// There are three columns, and DesignType shows through the design type map rather
			// than as its stored value.
			ListView.InstColumn(new smap("DesignName", "名称","DesignType", "类型","Sort","排序"));
			ListView.Source.SetColumnDisplay("DesignType", ModuHandleBI.DesignOpera.GetDesignTypeMap());
		}

		void FormViewMultList.HandleInter.AddData()
		{
			var form = new DesignListEdit();
			// A new design is prefilled with whichever category is selected in the tree.
			form.SetCateNo(m_FormView.GetSelectCate());

			this.ShowForm(form);
		}

		void FormViewMultList.HandleInter.EditData(smap Info)
		{
			// The row's SID selects the design that DesignListEdit loads in edit mode.
			string SID = Info["SID"];
			this.ShowForm(new DesignListEdit(SID));
		}

		private SourceSet OnReportSource(ModuHandleBI.DesignSourceMeta Item, smap Query)
		{
			ModuServiceHtmlChart.Report.ParamHandle param = new ModuServiceHtmlChart.Report.ParamHandle(this.m_Connect);
			return param.GetSourceSet(Item.ReportKay, Query);
		}

		private void OnDesign(string Kay)
		{
			// An empty SID means no row is selected, so nothing opens.
			string SID = m_FormView.GetListView().GetSelected("SID");
			if (SID == "")
				return;

			ModuHandleBI.DesignOrder orderDesign = new ModuHandleBI.DesignOrder(this.m_Connect);

			var formDesign = new AnalyDesignView(this);
			// The design is loaded from storage by SID, so the designer sees its saved state.
			formDesign.ShowDesign(orderDesign.GetDesignInfo(SID), this.OnReportSource);
		}
	}

}
