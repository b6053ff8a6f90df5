/*
 * Shows one saved analysis design as a dashboard. Show loads the design by SID through
 * DesignOrder, then builds a FormAnaly with this object as its IDashboard, so the form pulls the
 * name, layout, where list and data back through the interface methods. GetData builds the tables
 * through DesignSource, which calls OnReportSource to turn each source item into a SourceSet.
 */
using ModuServiceBI;
using ModuBase;
using ModuData;
using ModuHandleBI;
using ModuServiceView;
using ModuViewForm;
using ModuHandleReport;

namespace ModuServiceHtmlChart
{
    class CustomAnaly:BaseView, FormAnaly.IDashboard
    {
        private string m_SID;
        private DesignInfoMeta m_DesignInfo;

        public CustomAnaly(string SID)
        {
           m_SID=SID;
        }

        public override void Show()
        {

            // This is assigned before FormAnaly is built and initialised, because every IDashboard
            // method reads m_DesignInfo and would fail on null if called before Show.
            this.m_DesignInfo = new DesignOrder(this.m_Connect).GetDesignInfo(this.m_SID);

            var form = new FormAnaly(this);
            form.Init(this.m_Connect);
            this.AddChildForm(form);
        }

        /// <summary>
        /// Callback handed to DesignSource: it resolves one source item by its ReportKay through a
        /// new ParamHandle, passing the query on unchanged.
        /// </summary>
        private SourceSet OnReportSource(DesignSourceMeta Item, smap Query) 
        {
            ModuServiceHtmlChart.Report.ParamHandle param = new ModuServiceHtmlChart.Report.ParamHandle(this.m_Connect);
            return param.GetSourceSet(Item.ReportKay, Query);
        }

        AnalyTableList FormAnaly.IDashboard.GetData(smap Info)
        {
            return new DesignSource(this.m_Connect).GetSource(this.m_DesignInfo, Info, this.OnReportSource, null);
        }

        DesignWhereList FormAnaly.IDashboard.GetWhere()
        {
            return this.m_DesignInfo.WhereList;
        }

		string FormAnaly.IDashboard.GetName()
		{
			return this.m_DesignInfo.DesignName;
		}

		string FormAnaly.IDashboard.Load()
		{
			return this.m_DesignInfo.GetDashboard();
		}
	}
}
