/*
 * Resolves report keys into parameter views and data sources. A key containing
 * "ModuServiceViewReport." is looked up among the built-in menu reports of ReportMenuView. Any
 * other key is treated as the SID of a custom report loaded through CustomOrder. GetParam and
 * GetSourceSet branch this way, and GetViewList and GetWhereColumn build on GetParam. Each call
 * creates fresh report objects, so nothing is cached between calls.
 */
using ModuBase;
using ModuData;
using ModuHandleReport;
using ModuServiceReport;
using ModuServiceView;
using ModuServiceViewReport;
using System;

namespace ModuServiceHtmlChart.Report
{
    class ParamHandle
    {
        private ConnectManag m_Connect;
        private ModuServiceViewReport.ReportMenuView m_MenuView;

        public ParamHandle(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_MenuView = new ReportMenuView();
            // The menu view shares this connection so the reports it lists can reach the data.
            m_MenuView.m_Connect = Connect;
        }

        public vmap GetReportList()
        {
            // There is one row per menu item across all groups, carrying the group name, item name
            // and Kay. For example, groups with 3 and 2 items give 5 rows.
            var listRet = new vmap();

            foreach (var croup in m_MenuView.GetCroupList().each())
            {
                foreach (var menu in croup.MenuList.each())
                {
                    listRet.Add(new smap("Croup", croup.Name, "Name", menu.Name, "Kay", menu.Kay));
                }
            }

            return listRet;
        }

        /// <summary>
        /// This is a linear search over every group, and the first menu with a matching Kay wins.
        /// It returns null when nothing matches, and the found report gets this handle's
        /// connection.
        /// </summary>
        private ReportBase CreateReport(string ViewKay)
        {
            foreach (var croup in m_MenuView.GetCroupList().each())
            {
                foreach (var menu in croup.MenuList.each())
                {
                    if (menu.Kay != ViewKay)
                        continue;

                    var retReport = menu.GetBaseView() as ReportBase;
                    retReport.m_Connect = m_Connect;

                    return retReport;
                }
            }

            return null;
        }

        private CustomViewHandle CreateCustom(string SID)
        {
            var order = new ModuHandleReport.CustomOrder(m_Connect);
            var info = order.GetCustomInfo(SID);
            if (info == null)
                return null;

            return new CustomViewHandle(m_Connect, info);
        }

        public ParamViewMeta GetParam(string ViewKay)
        {
            // This is a substring test anywhere in the key. "ModuServiceViewReport.X" takes the
            // built-in branch, and any other string goes to CreateCustom as a SID.
            if (ViewKay.IndexOf("ModuServiceViewReport.") >= 0)
            {
                var report = this.CreateReport(ViewKay);
                if (report == null)
                    return null;

                return report.GetMenuView();
                
            }
            else 
            {
                var report = CreateCustom(ViewKay);
                if (report == null)
                    return null;

                return report.GetParamView();
            }
        }

        public SourceSet GetSourceSet(string ViewKay, smap Query)
        {
            if (ViewKay.IndexOf("ModuServiceViewReport.") >= 0)
            {
                var report = this.CreateReport(ViewKay);
                if (report == null)
                    return null;

                // Only the source of the first report in the built set is returned.
                var reportSet = report.CreateReportSet(Query);
                return reportSet.ReportList.GetTop().Source;
            }
            else
            {
                var report = CreateCustom(ViewKay);
                if (report == null)
                    return null;

                return report.GetReportView(Query).ReportList.GetTop().Source;
            }
        }

		public vector<ModuHandleReport.MenuView.ItemMeta> GetViewList(string ViewKay)
		{
			// A report that cannot be resolved yields an empty vector rather than null.
			var param = GetParam(ViewKay);
			if (param == null)
				return new vector<ModuHandleReport.MenuView.ItemMeta>();

			return param.View.GetList();
		}


        public smap GetWhereColumn(string ViewKay)
        {
            var param = GetParam(ViewKay);

            var retMap = new smap();
            if (param == null)
                return retMap;

            // At most one tree entry is added, with a fixed label for each of four types. Any
            // other type adds nothing.
            var treeItem = param.Tree.GetTreeItem();
            if (treeItem != null)
            {
                if (treeItem.Type == ModuHandleReport.TreeWhere.ItemType.Shop)
                    retMap.Add(treeItem.Kay, "门店范围");
                if (treeItem.Type == ModuHandleReport.TreeWhere.ItemType.Wares)
                    retMap.Add(treeItem.Kay, "商品范围");
                if (treeItem.Type == ModuHandleReport.TreeWhere.ItemType.Cust)
                    retMap.Add(treeItem.Kay, "大客户");
                if (treeItem.Type == ModuHandleReport.TreeWhere.ItemType.Supply)
                    retMap.Add(treeItem.Kay, "供应商");
            }

            foreach (var item in param.Where.GetList().each())
            {
                // A multi-select item adds each of its options, keyed by option Kay, instead of
                // itself. Other items add their own Kay and Name.
                if (item.Type == ModuHandleReport.MenuWhere.ItemType.MultiSelect)
                {
                    retMap.Add(item.ManyList.Tosmap((s) => { return s.Kay; }, (s) => { return s.Name; }));
                }
                else 
                { 
                    retMap.Add(item.Kay, item.Name);
                }
            }

            return retMap;
        }
	}
}
