/*
 * Builds an editing screen for records in Purc_VenderInfo, grouped under a tree of categories from
 * Purc_VenderCate, with tabs for basic fields, linked products, images and custom fields. Show
 * first calls InitBind to create the helpers and bindings, then passes them to the form along with
 * the read, save and delete callbacks. Reading loads a record's product and image rows by VenderNo
 * into the ProdList and ImgList fields. Saving uploads the images, then queues delete-then-insert
 * statements on the supplied DBSql for both child tables; deleting queues removal of both.
 */
using System.Drawing;
using ModuBase;
using ModuBind;
using ModuHandleBase;
using ModuHandleSyem;
using ModuData;
using ModuViewForm;
using ModuViewBind;
using ModuViewBox;
using ModuControl;
using ModuServiceView;
using ModuServiceControl;

namespace ModuServiceViewPurc
{
    class VenderInfoView:BaseView
    {
        /// <summary>
        /// Category table, made a tree through the PareNo parent key; it also feeds the category
        /// combo tree on the item form.
        /// </summary>
        private TableBind m_TableCate;
        private ViewBind m_ViewCate;

        /// <summary>
        /// Item table keyed by VenderNo; the two child tables are also matched on this value.
        /// </summary>
        private TableBind m_TableItem;
        private ViewBind m_ViewItem;

        private ProdOpera m_ProdOpera;
        private ResourOprea m_ResourOprea;
        private CustomFieldView m_CustomView;

        public override void Show()
        {
            // Must run before the form is built, because the bindings and m_CustomView stay null
            // until InitBind assigns them.
            InitBind();

            FormViewMultList FormView = new FormViewMultList("厂家资料");
            FormView.InitCate(m_ViewCate, m_TableCate);
            FormView.Init(m_ViewItem, m_TableItem);
            FormView.SetDataBindCall(new DataBindCall(OnDataRead, OnDataSave, OnDataDel));
            FormView.SetCustomInter(m_CustomView.GetInter());

            AddChildForm(FormView);
        }

        private void InitBind()
        {
            m_ProdOpera = new ProdOpera(m_Connect);
            m_ResourOprea = new ResourOprea(m_Connect);
            // Its view becomes the fourth tab, and its interface is handed to the form in Show.
            m_CustomView = new CustomFieldView(m_Connect, CustomModuType.PurcVender);

            m_TableCate = new TableBind("Purc_VenderCate", "CateNo", "CateName", m_Connect);
            m_TableCate.SetParentKey("PareNo");
            ViewBind ViewCate = new ViewBind();
            ViewCate.AddField(new FieldEdit("类别编号", "CateNo"),
                              new FieldEdit("类别名称", "CateName"));
            m_ViewCate = ViewCate;

            m_TableItem = new TableBind("Purc_VenderInfo", "VenderNo", m_Connect);
            ViewBind ViewItem = new ViewBind();

            ViewBind FormView = new ViewBind("基本资料");
            FormView.AddField(new FieldComboTree("厂家类别", "CateNo", m_TableCate, new smap("CateNo", "类别编号", "CateName", "类别名称")));
            FormView.AddField(new FieldEdit("厂家编号", "VenderNo"), 
                              new FieldEdit("厂家名称", "VenderName"),
                              new FieldEdit("电话", "Mobile"),
                              new FieldEdit("地址", "Address"),
                              new FieldSwitch("停用", "Disable")); 
            
            ViewBind ProdView = new ViewBind("使用商品");
            ProdView.AddField(new FieldButton("选择商品", "ProdImport", OnProdImport),
                              new FieldListView("", "ProdList", new smap("ProdNo", "商品编号", "ProdName", "商品名称"), OnProdListCreate));

            ViewBind ResourView = new ViewBind("其他资料");
            ResourView.AddField(new FieldExplorerView("图片资料","ImgList", OnImgListCreate),
                                new FieldButton("添加图片", "ImgAdd", OnImgAdd));

            ViewItem.AddTabbedField(FormView, ProdView, ResourView, m_CustomView.GetView());
            // OnDataRead and OnDataSave both rely on VenderNo and skip their work when it is
            // empty.
            ViewItem.SetNoNull("VenderNo,VenderName");
            ViewItem.SetColumnView("CateNo,VenderNo,VenderName,Disable");
            m_ViewItem = ViewItem;
        }

        private void OnProdImport(FieldEvent e)
        {
            ListViewData ListView = e.Bind.GetFieldListView("ProdList");

            vmap ListData = ListView.GetData();
            ProdSelectView View = new ProdSelectView(m_Connect, ProdSelectRange.Norml);
            // Starts the dialog with the current list checked; on cancel the list is left
            // unchanged.
            View.SetCheckData(ListData);
            if (!View.Show()) return;

            vmap Data = View.GetCheckData("ProdNo,ProdName");

            // Replaces the whole list with the checked rows, taking only the ProdNo and ProdName
            // columns.
            ListView.SetData(Data);
        }

        private smap OnListProdNewRow(string Kay, string Value)
        {
            // Returns null for any key other than ProdNo, and for a product number that
            // FindProdInfo cannot find.
            if (Kay != "ProdNo") return null;

            string ProdNo = Value;
            ProdMeta Info = m_ProdOpera.FindProdInfo(ProdNo);
            if (Info == null) return null;
            smap NewRow = Info.GetValue();
          
            return NewRow;
        }

        private void OnListProdChanged(string Kay, smap Info, int Row, ListViewData View)
        {
            if (Kay == "ProdNo")
            {
                // Only a ProdNo edit refreshes the row; the row is overwritten with the full
                // product info found for the new number.
                ProdMeta ProdInfo = m_ProdOpera.FindProdInfo(Info[Kay]);
                if (ProdInfo == null) return;

                View.SetRowData(Row, ProdInfo.GetValue());
            }
        }

        private void OnProdListCreate(string kay, ListViewData ListView)
        {
            // The full product list becomes the lookup source for the ProdNo cell.
            vmap ProdVmap = m_ProdOpera.GetProdList().ToVmap();
            smap Search = ProdOpera.GetProdSearchColumn();

            ListView.Edit.SetSearchLookUpEdit("ProdNo", Search, ProdVmap);
            ListView.Edit.SetCallChanged(OnListProdChanged);
            ListView.Source.SetNewItemRow(OnListProdNewRow, true);
        }

        private void OnImgListCreate(string kay, ExplorerViewData ExplorerView)
        {
            ExplorerView.InstColumn(new ExplorerColumn(OnImgShowLoad) { Title = "FileName" });

            ExplorerView.Context.AddButton(new ContextButtonStyle() { Icon = ContextButtonIcon.Delete }, OnImgDel);

        }
        private Image OnImgShowLoad(smap Info)
        {
            return m_ResourOprea.GetThumbnailImage(new ResourMeta(Info));
        }

        private void OnImgDel(string Kay, int Row, smap Info, ExplorerViewData ExplorerView)
        {
            // Removes the row from the view only; the database changes on save, because OnDataSave
            // rewrites Purc_VenderResour from this list.
            ExplorerView.Source.DelRowData(Row);
        }

        private void OnImgAdd(FieldEvent e)
        {
            OpenFileView.FileMeta Info = OpenFileView.Show(this, OpenFileView.FileType.Img);
            if (Info == null) return;
            // Builds the entry from the local file's name and path; the upload itself waits until
            // OnDataSave.
            ResourMeta ResourInfo = new ResourMeta(Info.SafeFileName, Info.FileName);

            ExplorerViewData ExplorerView = e.Bind.GetFieldExplorerView("ImgList");
            ExplorerView.Source.AddRowData(ResourInfo.GetValue());
        }

        private void OnDataRead(LayoutBind Bind)
        {
            string VenderNo = Bind.GetFieldValue("VenderNo");
            // A record with no VenderNo yet has no child rows to load.
            if (VenderNo == "") return;

            vmap ProdList = m_DB.GetSqlTable("Purc_VenderProd", new DBWhere("VenderNo", VenderNo));
            m_ProdOpera.ExtendProdInfo(ProdList, "ProdName","ProdNo");
            Bind.SetFieldSource("ProdList", ProdList);

            vmap ResourList = m_DB.GetSqlTable("Purc_VenderResour", new DBWhere("VenderNo", VenderNo));
            Bind.SetFieldSource("ImgList", ResourList);
        }
        
        private bool OnDataSave(LayoutBind Bind, DBSql sql)
        {
            string VenderNo = Bind.GetFieldValue("VenderNo");
            // Returns false with nothing queued when VenderNo is empty.
            if (VenderNo == "") return false;

            vmap ProdData = Bind.GetFieldListView("ProdList").GetData();
            ProdData.AddExtend(new smap("VenderNo", VenderNo));

            ResourList ResourFile = new ResourList(Bind.GetFieldExplorerView("ImgList").GetData());
            // Uploads before any statement is queued, so a failed upload leaves the DBSql without
            // child changes; the method then returns the toast's result.
            if (!m_ResourOprea.UploadFile("Track", ResourFile))
            {
                return ToastView.Show(this, "上传图片失败!");
            }

            vmap ResourData = ResourFile.ToVmap();

            int PID = 0;
            ResourData.AddExtend(new smap("VenderNo", VenderNo));
            // Numbers the image rows in list order from zero; for example, three images get PID 0,
            // 1 and 2.
            ResourData.ForEach(item => { item["PID"] = ((PID++)).ToStr(); });
            
            // Delete comes before insert so that the saved list replaces the old child rows
            // instead of adding to them; an empty list leaves the vendor with no product rows.
            sql.AddDel("Purc_VenderProd", new DBWhere("VenderNo", VenderNo));
            sql.AddInsert("Purc_VenderProd", ProdData.CutKay("VenderNo,ProdNo"));

            // Image rows are replaced the same way, using the PIDs set above.
            sql.AddDel("Purc_VenderResour", new DBWhere("VenderNo", VenderNo));
            sql.AddInsert("Purc_VenderResour", ResourData);
            return true;
        }

        private bool OnDataDel(smap Data, DBSql sql)
        {
            string VenderNo = Data["VenderNo"];

            // Queues removal of both child tables' rows for this VenderNo and always returns true.
            sql.AddDel("Purc_VenderProd", new DBWhere("VenderNo", VenderNo));
            sql.AddDel("Purc_VenderResour", new DBWhere("VenderNo", VenderNo));

            return true;
        }
    }
}
