/*
 * Edits KPI plans through a tabbed list form bound to KPI_PlanInfo, keyed by an auto-numbered
 * PlanNo, with tabs for basic info, per-shop targets, per-shop daily targets and assessment items.
 * Show runs InitBind first, because the form is initialized with the bindings it builds. The form
 * then calls back into OnDataRead, OnDataSave, OnDataDel and OnDataVerify. FreqType decides which
 * target tab is visible and which shop list is verified, summed and saved: EveryDay uses the
 * day-by-day grid stored in KPI_PlanDay, and other frequencies use one target per shop stored in
 * KPI_PlanShop.
 */
using System;
using System.Linq;

using ModuBase;
using ModuBind;
using ModuControl;
using ModuServiceView;
using ModuViewForm;
using ModuViewBind;
using ModuServiceControl;
using ModuHandleBase;
using ModuHandleAnaly;

namespace ModuServiceViewAnaly
{
    internal class KpiPlanView : BaseView
    {
        /// <summary>
        /// Created in Show; later handlers read the live layout through its GetLayoutBind, so they
        /// rely on Show having run.
        /// </summary>
        private FormViewList m_FromView;

        private TableBind m_TableBind;
        private ViewBind m_ViewBind;

        /// <summary>
        /// Created in InitBind with the shared connection; it fills ShopName from ShopNo and
        /// supplies the shop map for import.
        /// </summary>
        private ShopOpera m_ShopOpera;

        public override void Show()
        {
            // Must run before the form is created, since Init receives the m_ViewBind and
            // m_TableBind built there.
            InitBind();

            m_FromView = new FormViewList("考核方案");
            m_FromView.Init(m_ViewBind, m_TableBind);

            // Wires the callbacks that load and persist the child tables alongside the main
            // record.
            m_FromView.SetDataBindCall(new DataBindCall(this.OnDataRead, this.OnDataSave, this.OnDataDel, this.OnDataVerify));
            m_FromView.SetSwitchDisable("Disable");

            AddChildForm(m_FromView);
        }

        #region -- 界面绑定 --
        private void InitBind()
        {
            m_ShopOpera = new ShopOpera(m_Connect);

            // PlanNo is the key and PlanName the display column; PlanNo is generated automatically
            // and kept as a hidden field below.
            m_TableBind = new TableBind("KPI_PlanInfo", "PlanNo", "PlanName", m_Connect);

            m_TableBind.SetAutoNo("PlanNo");

            ViewBind Bind = new ViewBind();

            Bind.AddField(new FieldEdit("方案名称", "PlanName"));

            ViewBind infoView = new ViewBind("基本资料");

            infoView.AddField(new FieldEdit("目标总额", "TargetSum", FieldEdit.TextType.Money));
            infoView.AddField(new FieldComboBox("考核对象", "CollType", KpiOpera.GetCollTypeMap(), new FieldComboBox.ItemStyle { DefaultOne = true }));
            infoView.AddField(new FieldComboBox("考核周期", "FreqType", KpiOpera.GetFreqTypeMap(), new FieldComboBox.ItemStyle { DefaultOne = true }));
            infoView.AddField(new FieldDate("开始时间", "StartTime"));
            infoView.AddField(new FieldDate("结束时间", "EndTime"));
            infoView.AddField(new FieldSwitch("停用", "Disable"));

            // 计算考核目标合计值
            infoView.SetTabPageSelectedCall(OnInfoTabPage);

            // viewShop and viewDay share a tab caption but have different names; SetLimitShow
            // shows only one of them, depending on FreqType.
            ViewBind viewShop = new ViewBind("考核目标", "ViewShop");

            viewShop.AddField(new FieldButton("选择门店", "ShopImport", this.OnShopImport));
            viewShop.AddField(new FieldListView("ShopList", this.OnShopListCreate));

            ViewBind viewDay = new ViewBind("考核目标", "ViewDay");

            viewDay.AddField(new FieldButton("选择门店", "ShopDayImport", this.OnShopDayImport),
                             new FieldButton("导入目标", "ShopDataImport", this.OnShopDataImport));

            viewDay.AddField(new FieldListView("ShopDayList", this.OnShopDayListCreate));

            ViewBind viewAssess = new ViewBind("考核项目");

            viewAssess.AddField(new FieldButton("添加考核", "AddAssess", this.OnAddAssess));
            viewAssess.AddField(new FieldListView("AssessList", this.OnAssessListCreate));

            Bind.AddTabbedField(infoView, viewShop, viewDay, viewAssess);

            Bind.AddHidden("PlanNo");

            Bind.SetNoNull("PlanName");

            // 未按天设置
            Bind.SetLimitShow("ViewShop", "FreqType", KpiFreqType.Day, KpiFreqType.Week, KpiFreqType.Moon);

            // 每天设置
            Bind.SetLimitShow("ViewDay", "FreqType", KpiFreqType.EveryDay);

            Bind.SetColumnView("PlanName,TargetSum,StartTime,EndTime");

            m_ViewBind = Bind;

        }

        // 按门店设置目标
        private void OnShopListCreate(string kay, ListViewData ListView)
        {
            // One row per shop with an editable TargetValue and a footer total; rows can be
            // deleted.
            ListView.InstColumn(new smap("ShopNo", "门店编号", "ShopName", "门店名称", "TargetValue", "目标值"));

            ListView.Source.SetDellRowButton();

            ListView.Edit.SetEdit("TargetValue");

            ListView.Footer.SetFooterSum("TargetValue");
        }

        // 选择门店
        private void OnShopImport(FieldEvent e)
        {
            // 取出门店列表
            ListViewData ShopList = e.Bind.GetFieldListView("ShopList");

            // The current rows are passed to the selector so shops already chosen start checked.
            vmap CheckData = ShopList.GetData();

            ShopSelectView ConSelect = new ShopSelectView(m_Connect);

            ConSelect.SetCheckData(CheckData);

            // Cancelling the selector leaves the list unchanged.
            if (!ConSelect.Show()) return;

            // 取出当前选择
            vmap CheckShopList = ConSelect.GetCheckData("ShopNo,ShopName");

            // 把合并到数据中
            CheckShopList.AddExtend("ShopNo", "TargetValue", CheckData.Tosmap("ShopNo", "TargetValue"));

            // The list now holds only the shops checked now; TargetValue is carried over by
            // ShopNo, so a removed shop loses its target and a new shop starts without one.
            ShopList.SetData(CheckShopList);
        }

        // 门店每天目标
        private smap GetMonthDay()
        {
            // Keys "1" to "31" serve as day column names in the grid, import, summing and
            // unpivoting, so they must match everywhere.
            smap MonthDay = new smap {};

            // Always 31 days, whatever the month length.
            for (int i = 1; i < 32; i++)
            {
                MonthDay.Add(i.ToStr(), i.ToStr() + "号");
            }

            return MonthDay;
        }

        private void OnShopDayListCreate(string kay, ListViewData ListView)
        {
            // 月份的日
            smap MonthDay = GetMonthDay();

            // The columns are ShopName followed by the 31 day columns, so a row holds a shop plus
            // that shop's target for each day.
            smap Column = new smap("ShopName", "门店名称");

            Column.Add(MonthDay);

            ListView.InstColumn(Column);

            ListView.Column.SetWidthMin("ShopName", 120);

            ListView.Source.SetDellRowButton();

            // Every day column is editable and footer-summed, passed as the comma-joined key list
            // "1,2,...,31".
            ListView.Edit.SetEdit(MonthDay.GetKay().ToStr(","));

            ListView.Footer.SetFooterSum(MonthDay.GetKay().ToStr(","));
        }

        // 选择门店
        private void OnShopDayImport(FieldEvent e)
        {
            // 取出门店列表
            ListViewData ShopList = e.Bind.GetFieldListView("ShopDayList");

            vmap CheckData = ShopList.GetData();

            ShopSelectView ConSelect = new ShopSelectView(m_Connect);

            ConSelect.SetCheckData(CheckData);

            if (!ConSelect.Show()) return;

            // 取出当前选择，且保持原有的每天目标
            vmap CheckShopList = ConSelect.GetCheckData("ShopNo,ShopName");

            // 把合并到数据中
            CheckShopList.AddExtend("ShopNo", CheckData);

            // Unlike the per-shop list, whole previous rows are merged by ShopNo, keeping all day
            // values of shops that stay selected.
            ShopList.SetData(CheckShopList);
        }

        // 批量导入每天目标
        private void OnShopDataImport(FieldEvent e)
        {
            // On confirm, the imported rows go to OnImportSave.
            ImportBind Bind = new ImportBind(this.OnImportSave);

            // The shop column is matched against the shop map, and the 31 day columns follow it.
            Bind.AddDisplay("ShopNo", "门店名称", m_ShopOpera.GetShopMap());

            Bind.Add(GetMonthDay());

            m_FromView.ImportDialog("导入门店目标", Bind);
        }

        private bool OnImportSave(vmap Data, out string Err)
        {
            Err = "";

            // Imported rows carry ShopNo; ShopName is filled in for display.
            m_ShopOpera.ExtendShopInfo(Data, "ShopName", "ShopNo");

            LayoutBind Bind = m_FromView.GetLayoutBind();

            // 把转入的数据列表赋值到界面
            ListViewData ShopList = Bind.GetFieldListView("ShopDayList");

            // Replaces the daily grid contents entirely instead of merging with existing rows.
            ShopList.SetData(Data);

            return true;
        }

        // 根据考核类型返回目标列表
        private KpiFreqType GetFreqType(LayoutBind Bind)
        {
            // The combo value is parsed as int and cast, so the enum values must match the keys of
            // the frequency map.
            int FreqType = Bind.GetFieldValue("FreqType").ToInt();
            return (KpiFreqType)FreqType;
        }

        private vmap GetTargetData(LayoutBind Bind)
        {
            // Picks the grid that matches the visible tab and ignores the one hidden by
            // SetLimitShow.
            if (GetFreqType(Bind) == KpiFreqType.EveryDay)
            {
                return Bind.GetFieldSource("ShopDayList");
            }
            else
            {
                return Bind.GetFieldSource("ShopList");
            }
        }

        // 计算考核目标合计
        private void OnInfoTabPage(LayoutBind Bind)
        {
            vmap ShopList = GetTargetData(Bind);

            double AllTargetValue = 0D;

            // 考核一个月
            if (GetFreqType(Bind) == KpiFreqType.EveryDay)
            {
                // Sums every day column over all rows; for example, two shops each with 100 on day
                // 1 and 50 on day 2 give 300.
                AllTargetValue = ShopList.GetSum(this.GetMonthDay().GetKay());
            }
            else
            {
                AllTargetValue = ShopList.GetSum(s => s["TargetValue"].ToDouble());
            }

            // Runs when the info tab is selected, so TargetSum reflects the target lists as last
            // edited.
            Bind.SetFieldValue("TargetSum", AllTargetValue.ToStr());
        }
        #endregion

        #region -- 设置考核项 --
        private void OnAssessListCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap("Name", "名称", "Type", "类型", "Coef", "系数"));

            // Type holds a code that is displayed through the assessment type map.
            ListView.Source.SetColumnDisplay("Type", KpiOpera.GetAssessTypeMap());

            // The edit button hands the row to OnEditAssess.
            ListView.Edit.AddButton(ColumnButtonType.Edit, this.OnEditAssess);

            ListView.Source.SetDellRowButton();
        }

        private void OnAddAssess(FieldEvent e)
        {
            KpiPlanAssessMeta Info = new KpiPlanAssessMeta();

            // 设置默认设置
            Info.Coef = 1D;

            // The dialog edits Info, whose Coef defaults to 1; the row is added only when Show
            // returns true.
            KpiPlanAssess Frm = new KpiPlanAssess(Info);

            if (!Frm.Show(this)) return;

            e.Bind.GetFieldListView("AssessList").Source.AddRowData(Info.GetValue());
        }

        private void OnEditAssess(string Kay, smap Info, int RowHandle)
        {
            // Starts from the row's current values; on confirm, the row at RowHandle is
            // overwritten.
            KpiPlanAssessMeta Plan = new KpiPlanAssessMeta(Info);

            KpiPlanAssess Frm = new KpiPlanAssess(Plan);

            if (!Frm.Show(this)) return;

            ListViewData SelectList = m_FromView.GetLayoutBind().GetFieldListView("AssessList");

            SelectList.SetRowData(RowHandle, Plan.GetValue());
        }
        #endregion

        #region -- 界面绑定处理 --

        private void OnDataRead(LayoutBind Bind)
        {
            string PlanNo = Bind.GetFieldValue("PlanNo");

            // A new plan has no PlanNo yet, so no child rows are loaded.
            if (PlanNo == "") return;

            vmap Shop = m_DB.GetSqlTable("KPI_PlanShop", new DBWhere("PlanNo", PlanNo));

            m_ShopOpera.ExtendShopInfo(Shop, "ShopName", "ShopNo");

            Bind.SetFieldSource("ShopList", Shop);

            // Daily targets are stored one row per shop and day; Pivot makes one row per ShopNo
            // with a column per TargetDay, so (S1,"1",100) and (S1,"2",80) become S1 with "1"=100
            // and "2"=80.
            Shop = m_DB.GetSqlTable("KPI_PlanDay", new DBWhere("PlanNo", PlanNo)).Pivot("ShopNo", "TargetDay", "TargetValue");

            m_ShopOpera.ExtendShopInfo(Shop, "ShopName", "ShopNo");

            Bind.SetFieldSource("ShopDayList", Shop);

            vmap Assess = m_DB.GetSqlTable("KPI_PlanAssess", new DBWhere("PlanNo", PlanNo));

            Bind.SetFieldSource("AssessList", Assess);
        }

        private void SetCommonData(vmap Data, string PlanNo)
        {
            // PID is a 0-based sequence within each list and is renumbered on every save.
            int id = 0;

            foreach (var Item in Data.each())
            {
                Item["PlanNo"] = PlanNo;
                // Also stamps PlanNo on every row, so the inserted rows belong to this plan.
                Item["PID"] = id++.ToStr();
            }
        }

        private bool OnDataVerify(LayoutBind Bind, smap Data, out string Err)
        {
            Err = "";

            // Only the list matching the current FreqType is checked.
            vmap ShopList = GetTargetData(Bind);

            foreach (var Row in ShopList.each())
            {
                if (Row["TargetValue"].ToDouble() < 0)
                {
                    Err = Row["ShopName"] + " 目标值 必须大于 0 ！";
                    return false;
                }
            }

            // Value checks run before the empty-list check.
            if (ShopList.size() == 0)
            {
                Err = " 请先设置考核目标！";
                return false;
            }

            vmap AssessList = Bind.GetFieldListView("AssessList").GetData();

            if (AssessList.size() == 0)
            {
                Err = " 请先设置考核项！";
                return false;
            }

            return true;
        }

        private bool OnDataSave(LayoutBind Bind, DBSql sql)
        {
            string PlanNo = Bind.GetFieldValue("PlanNo");
            // FreqType is compared as text against the EveryDay value converted to string.
            string FreqType = Bind.GetFieldValue("FreqType");

            // 门店考核目标
            vmap ShopList = Bind.GetFieldSource("ShopList");

            this.SetCommonData(ShopList, PlanNo);

            // Old rows are deleted whatever the frequency, but only the active list is inserted,
            // so switching frequency empties the other table.
            sql.AddDel("KPI_PlanShop", new DBWhere("PlanNo", PlanNo));

            if (FreqType != ((int)KpiFreqType.EveryDay).ToStr())
            {
                // Only PlanNo, ShopNo and TargetValue are inserted; PID is not among them.
                sql.AddInsert("KPI_PlanShop", ShopList.CutKay("PlanNo,ShopNo,TargetValue"));
            }

            // 每天目标
            ShopList = Bind.GetFieldSource("ShopDayList").UnPivot("ShopNo", GetMonthDay().GetKay(), "TargetDay", "TargetValue")
                            .Where(s => s["TargetValue"] != "");

            // After UnPivot each row is ShopNo, TargetDay and TargetValue, with blank days
            // dropped, so S1 with "1"=100 and "2" empty yields one row.
            this.SetCommonData(ShopList, PlanNo);

            sql.AddDel("KPI_PlanDay", new DBWhere("PlanNo", PlanNo));

            if (FreqType == ((int)KpiFreqType.EveryDay).ToStr())
            {
                sql.AddInsert("KPI_PlanDay", ShopList);
            }

            // 总目标值
            double AllTargetValue = (FreqType == ((int)KpiFreqType.EveryDay).ToStr() ? ShopList : Bind.GetFieldSource("ShopList")).GetSum(s => s["TargetValue"].ToDouble());

            // The stored TargetSum is the sum of the list just saved, daily rows under EveryDay
            // and per-shop values otherwise, so it does not depend on the tab event having run.
            sql.AddUp("KPI_PlanInfo", new smap("TargetSum", AllTargetValue), new DBWhere("PlanNo", PlanNo));

            vmap AssessList = Bind.GetFieldSource("AssessList");

            this.SetCommonData(AssessList, PlanNo);

            sql.AddDel("KPI_PlanAssess", new DBWhere("PlanNo", PlanNo));

            // Assessment items are replaced the same way on every save.
            sql.AddInsert("KPI_PlanAssess", AssessList);

            // The statements are only collected in sql here, and the method always returns true.
            return true;
        }

        private bool OnDataDel(smap Data, DBSql sql)
        {
            // Removes the plan's rows from the three child tables; the KPI_PlanInfo row itself is
            // not deleted here.
            string PlanNo = Data["PlanNo"];

            sql.AddDel("KPI_PlanShop", new DBWhere("PlanNo", PlanNo));
            sql.AddDel("KPI_PlanDay", new DBWhere("PlanNo", PlanNo));
            sql.AddDel("KPI_PlanAssess", new DBWhere("PlanNo", PlanNo));

            return true;
        }
        #endregion
    }
}
