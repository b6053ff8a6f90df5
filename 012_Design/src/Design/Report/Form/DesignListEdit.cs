/*
 * Edits one analysis design, either new or loaded by SID. Show builds the field bindings and menu,
 * creates the FormSimpHandle, and then InitData creates or loads the DesignInfoMeta and binds the
 * where and source helpers to it. m_DesignInfo is the single working copy: form fields are copied
 * into it before save or export, and import replaces it outright. Menu actions save through
 * DesignOrder, open the designer, and read or write a serialized design file.
 */
using ModuBase;
using ModuHandleBI;
using ModuServiceHtmlChart.Handle;
using ModuServiceBI;
using ModuServiceView;
using ModuViewBind;
using ModuViewForm;
using ModuViewBox;
using ModuHandleReport;

namespace ModuServiceHtmlChart
{
    class DesignListEdit : BaseView
    {
        /// <summary>
        /// The parameterless constructor sets Add and the SID constructor sets Edit; InitData uses
        /// this to choose between creating a design and loading one.
        /// </summary>
        private HandleType m_Type;
        private string m_SID = "";
        /// <summary>
        /// This is used only for a new design; in edit mode the category comes from the loaded
        /// design.
        /// </summary>
        private string m_CateNo = "";
        private ModuViewBind.ViewBind m_ViewBind;
        private ModuViewBind.MenuBind m_MenuBind;

        private FormSimpHandle m_ViewFrom;
        private DesignOpera m_DesignOpera;
        private DesignOrder m_DesignOrder;
        private DesignInfoMeta m_DesignInfo;

        /// <summary>
        /// The helpers exist from construction. InitBind attaches their tab views and InitData
        /// binds them to the design's lists.
        /// </summary>
        private HandleWhere m_HandleWhere = new HandleWhere();
        private HandleSource m_HandleSource = new HandleSource();

        public DesignListEdit()
        {
            m_Type = HandleType.Add;
        }

        public DesignListEdit(string SID)
        {
            m_Type = HandleType.Edit;
            m_SID = SID;
        }

        public void SetCateNo(string CateNo)
        {
            m_CateNo = CateNo;
        }

        /// <summary>
        /// The order matters. The form's Init needs both the bindings and the menu, and InitData
        /// comes last because it writes into m_ViewFrom and the helpers' tabs.
        /// </summary>
        public override void Show()
        {
            this.InitBind();
            this.InitMenu();
            m_ViewFrom = new FormSimpHandle("分析报表编辑");
            m_ViewFrom.Init(this.m_ViewBind, this.m_MenuBind);
            this.InitData();

            this.AddChildForm(m_ViewFrom);
        }

        private void InitMenu()
        {
            var menu = new ModuViewBind.MenuBind();

            var group = menu.AddMenuGroup("编辑");
            group.AddItem("保存", "Save", ModuViewBind.MenuBind.MenuImg.Save, this.OnSaveData);

            group = menu.AddMenuGroup("设计");
            group.AddItem("设计器", "Design", ModuViewBind.MenuBind.MenuImg.Config, this.OnDesign);

            group = menu.AddMenuGroup("数据");
            group.AddItem("导入", "ImportFile", ModuViewBind.MenuBind.MenuImg.Export, this.OnImportFile);
            group.AddItem("导出", "ExportFile", ModuViewBind.MenuBind.MenuImg.Import, this.OnExportFile);

            m_MenuBind = menu;
        }

        private void InitBind()
        {
            m_DesignOpera = new DesignOpera(this.m_Connect);
            m_DesignOrder = new DesignOrder(this.m_Connect);

            var bind = new ViewBind();
            // The category choices are read from DesignOpera.DesignCate once, when the form is
            // built.
            bind.AddField(new ModuViewBind.FieldEdit("名称", "DesignName"), new FieldComboBox("类别", "CateNo", m_DesignOpera.DesignCate.GetMap()));

            var viewWhere = new ViewBind("查询");
            m_HandleWhere.AddView(viewWhere);

            var viewSource = new ViewBind("数据");
            m_HandleSource.AddView(viewSource);

            var viewLayout = new ViewBind("布局");
            viewLayout.AddField(new ModuViewBind.FieldEdit("排序", "Sort"));
            viewLayout.AddField(new ModuViewBind.FieldComboBox("类型", "ReportType", DesignOpera.GetDesignTypeMap(), new FieldComboBox.ItemStyle(){ DefaultOne = true}));

            bind.AddTabbedField(viewWhere, viewSource, viewLayout);

            // VerifyData in OnSaveData rejects the save while CateNo or DesignName is empty.
            bind.SetNoNull("CateNo,DesignName");
            m_ViewBind = bind;
        }

        private void InitData()
        {
            if (m_Type == HandleType.Add)
            {
                // A new design gets a fresh SID from sys.GetSID and the category given to
                // SetCateNo, which stays empty if SetCateNo was never called.
                m_DesignInfo = new DesignInfoMeta();
                m_DesignInfo.SID = sys.GetSID();
                m_DesignInfo.CateNo = m_CateNo;
            }
            else
            {
                m_DesignInfo = m_DesignOrder.GetDesignInfo(this.m_SID);
            }

            // The helpers are rebound here and again after import, so their lists always follow
            // whichever design object is current.
            m_HandleWhere.Init(this, m_ViewFrom, this.m_DesignInfo.WhereList);
            m_HandleSource.Init(this, m_ViewFrom, this.m_DesignInfo);

            this.m_ViewFrom.SetData(this.m_DesignInfo.GetValue());
        }

        /// <summary>
        /// The form is verified, its fields are copied into the design, and the design is
        /// persisted. The helper lists are refreshed only when the save succeeds.
        /// </summary>
        private void OnSaveData(string Kay)
        {
            if (!this.m_ViewFrom.VerifyData())
                return;

            var data = this.m_ViewFrom.GetData();
            this.m_DesignInfo.SetValue(data);
            if (!this.m_DesignOrder.SaveDesignInfo(this.m_DesignInfo))
            {
                ToastView.Show(this, "保存失败！");
            }
            else
            {
                ToastView.Show(this, "保存成功！");
                m_HandleWhere.UpList();
                m_HandleSource.UpList();
            }
        }

        /// <summary>
        /// This is the same source resolver used by the other views; it is handed to the designer.
        /// </summary>
        private SourceSet OnReportSource(DesignSourceMeta Item, smap Query)
        {
            ModuServiceHtmlChart.Report.ParamHandle param = new ModuServiceHtmlChart.Report.ParamHandle(this.m_Connect);
            return param.GetSourceSet(Item.ReportKay, Query);
        }

        /// <summary>
        /// The designer gets the in-memory m_DesignInfo. Unlike save and export, the form's field
        /// values are not copied into it first.
        /// </summary>
        private void OnDesign(string Kay)
        {
            var orderDesign = new DesignOrder(this.m_Connect);

            var formDesign = new AnalyDesignView(this);
            formDesign.ShowDesign(this.m_DesignInfo, this.OnReportSource);
        }

        private void OnImportFile(string Kay)
        {
            // A null result ends the import with nothing changed.
            var file = OpenFileView.Show(this.m_ViewFrom, OpenFileView.FileType.Analy);
            if (file == null)
                return;

            var stringVal = OpenFileView.ReadFile(file);
            // The deserialized design replaces the working one completely. Only CateNo is taken
            // from the form's current value, so the import lands in the selected category.
            this.m_DesignInfo = DesignSerialize.Deserialize(stringVal);
            this.m_DesignInfo.CateNo = this.m_ViewFrom.GetFieldValue("CateNo");

            m_HandleWhere.Init(this, m_ViewFrom, this.m_DesignInfo.WhereList);
            m_HandleSource.Init(this, m_ViewFrom, this.m_DesignInfo);

            this.m_ViewFrom.SetData(this.m_DesignInfo.GetValue());
        }

        /// <summary>
        /// The form fields are copied in first so the file matches what is on screen. The suggested
        /// name is the design name plus ".aly", and an empty or null path cancels.
        /// </summary>
        private void OnExportFile(string Kay)
        {
            this.m_DesignInfo.SetValue(this.m_ViewFrom.GetData());
            var stringVal = ModuHandleBI.DesignSerialize.Serialize(this.m_DesignInfo);
            var file = SaveFileView.Show(this.m_ViewFrom, m_DesignInfo.DesignName + ".aly");
            if (sys.IsNullOrEmpty(file))
                return;

            SaveFileView.WriterFile(file, stringVal);
        }

        private enum HandleType
        {
            Add, Edit
        }
    }

}
