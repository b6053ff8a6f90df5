/*
 * Builds a supplier-data screen with a category tree beside a supplier list and a tabbed editor.
 * Show must run InitBind and InitMenu first, because the form is built from the fields those two
 * methods fill. The editor hands reads, saves and deletes to OnDataRead, OnDataSave and OnDataDel.
 * These methods load and replace the supplier's product rows in Purc_SuppProd and its image rows
 * in Purc_SuppResour, both matched on SuppNo. The product-list and image-list callbacks only
 * change the rows on screen, and nothing reaches the database until a save.
 */
using System.Collections.Generic;
using System.Drawing;

using ModuBase;
using ModuControl;
using ModuHandleBase;
using ModuServiceControl;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;
using ModuBind;

namespace ModuServiceViewPurc
{
    //供应商资料
    class SuppInfoView : BaseView
    {        
        /// <summary>
        /// Built by InitMenu and passed to the form in Show, so it is null before InitMenu runs.
        /// </summary>
        MenuBind m_MenuBind;

        /// <summary>
        /// Category table; InitBind gives it PareNo as parent key, so categories form a tree that
        /// the form and the category picker both use.
        /// </summary>
        TableBind m_TableCate;
        ViewBind m_ViewCate;

        /// <summary>
        /// Supplier table keyed on SuppNo, the same key every child-table read, save and delete
        /// below filters on.
        /// </summary>
        TableBind m_TableItem;
        ViewBind m_ViewItem;

        /// <summary>
        /// Product lookups used to fill product rows, both when a row's ProdNo changes and when
        /// stored rows are loaded.
        /// </summary>
        ProdOpera m_ProdOpera;
        ResourOprea m_ResourOprea;
        CustomFieldView m_CustomView;

        //显示
        public override void Show()
        {            
            InitBind();
            InitMenu();

            // The form takes the bindings by reference, so InitBind and InitMenu above must have
            // run or it gets nulls.
            FormViewMultList View = new FormViewMultList("供应商资料");
            View.InitCate(m_ViewCate, m_TableCate);
            View.Init(m_ViewItem, m_TableItem, m_MenuBind);

            View.SetDataBindCall(new DataBindCall(OnDataRead, OnDataSave, OnDataDel));
            View.SetCustomInter(m_CustomView.GetInter());

            // Added as a child control; OnBatchEdit later reaches it as Controls[0].
            AddChildForm(View);
        }


        /// <summary>
        /// 绑定信息
        /// </summary>
        void InitBind()
        {
            //初始化
            m_ProdOpera = new ProdOpera(m_Connect);
            m_ResourOprea = new ResourOprea(m_Connect);
            // Supplies an extra tab of custom fields, added last in the editor tabs, and its
            // interface is handed to the form in Show.
            m_CustomView = new CustomFieldView(m_Connect, ModuHandleSyem.CustomModuType.PurcSupplier);

            // Category rows are keyed by CateNo and labelled by CateName, and PareNo links each
            // row to its parent.
            m_TableCate = new TableBind("Purc_SuppCate", "CateNo", "CateName", m_Connect);
            m_TableCate.SetParentKey("PareNo");

            ViewBind BindCate = new ViewBind();
            BindCate.AddField(new FieldEdit("类别编号", "CateNo"));
            BindCate.AddField(new FieldEdit("类别名称", "CateName"));
            m_ViewCate = BindCate;

            // No display column is given here, unlike the category table.
            m_TableItem = new TableBind("Purc_SuppInfo", "SuppNo", m_Connect);

            //资料信息
            smap ProdTastList = m_DB.GetSqlTable("Dict_ProdTast", "Tast", null, null).Tosmap("Tast", "Tast");

            ViewBind BindItem = new ViewBind();

            ViewBind Bind               = new ViewBind("基本资料");
            // The category picker reads the category tree table and shows its number and name
            // columns.
            Bind.AddField(new FieldComboTree("供应商类别", "CateNo", m_TableCate, new smap("CateNo", "类别编号", "CateName", "类别名称")),
                          new FieldSwitch("允许手动开单", "AllowManua"));

            Bind.AddField(new FieldEdit("供应商编号", "SuppNo"));
            Bind.AddField(new FieldEdit("供应商名称", "SuppName"));
            Bind.AddField(new FieldEdit("电话", "Mobile"));
            Bind.AddField(new FieldEdit("地址", "Address"));
            Bind.AddField(new FieldSwitch("停用", "Disable"));

            ViewBind OpenShop = new ViewBind("门店范围");
            OpenShop.AddField(new FieldButtonEdit("使用门店", "ShopInfo", new ShopSelectView(m_Connect)));

            ViewBind OpenProd = new ViewBind("商品范围");
            OpenProd.AddField(new FieldButton("选择商品", "ProdImport", OnProdImport));
            // Product rows show number, name, purchase price and minimum order quantity; only
            // Price and MinNum are editable (see OnProdListCreate).
            OpenProd.AddField(new FieldListView("", "ProdList", new smap("ProdNo", "商品编号", "ProdName", "商品名称", "Price", "进货价", "MinNum", "最小采购数"), OnProdListCreate));

            ViewBind Link = new ViewBind("联系信息");
            Link.AddField(new FieldEdit("联系人", "ContactName"));
            Link.AddField(new FieldEdit("电话", "ContactMobile"));
            Link.AddField(new FieldEdit("Email", "ContactEmail"));
            Link.AddField(new FieldEdit("QQ", "ContactQQ"));
            Link.AddField(new FieldEdit("备注", "ContactRemark"));

            ViewBind Account = new ViewBind("账户信息");
            Account.AddField(new FieldEdit("对公账户", "AccountPublic"));
            Account.AddField(new FieldEdit("对私账户", "AccountPrivate"));
            Account.AddField(new FieldEdit("开票信息", "AccountInvoice"));
            Account.AddField(new FieldEdit("备注", "AccountRemark"));
            
            ViewBind Other = new ViewBind("其他资料");            
            Other.AddField(new FieldExplorerView("图片资料", "ImgList", OnImgListCreate));
            Other.AddField(new FieldButton("添加图片", "ImgAdd", OnImgAdd));

            BindItem.AddTabbedField(Bind, OpenShop, OpenProd, Link, Account, Other, m_CustomView.GetView());            
            // SuppNo and SuppName may not be empty; SuppNo is also the key every save and delete
            // depends on.
            BindItem.SetNoNull("SuppNo,SuppName");
            // Columns shown in the supplier list, as opposed to the full tabbed editor.
            BindItem.SetColumnView("CateNo,SuppNo,SuppName,Mobile,ShopInfo,Disable");
            m_ViewItem = BindItem;
        }



        /// <summary>
        /// 菜单项目
        /// </summary>
        void InitMenu()
        {
            MenuBind Bind = new MenuBind();
            MenuBind.MenuGroup GroupSupp = Bind.AddMenuGroup("批量");
            // The key string handed to OnBatchEdit is not used there.
            GroupSupp.AddItem("批量修改", "BatchEdit", MenuBind.MenuImg.Change, OnBatchEdit);
            m_MenuBind = Bind;
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="Kay"></param>
        void OnBatchEdit(string Kay)
        {
            SuppBatchBox View = new SuppBatchBox();
            // A cancelled box leaves the data untouched and shows no toast.
            if (View.Show(this) == false) return;
            ((FormViewBase)Controls[0]).UpData();   //列表与编辑中的供应商重读
            ModuViewBox.ToastView.Show(this, "修改成功！");
        }


        /// <summary>
        /// 弹出选择
        /// </summary>
        /// <param name="e"></param>
        void OnProdImport(FieldEvent e)
        {
            // The rows on screen, passed to the picker so products already listed start out
            // checked.
            ListViewData View = e.Bind.GetFieldListView("ProdList");
            vmap ExpList = View.GetData(); //现有的

            ProdSelectView Prod = new ProdSelectView(m_Connect, ProdSelectRange.Prod);
            Prod.SetCheckData(ExpList);
            if (Prod.Show() == false) return;

            vmap List = Prod.GetCheckData("ProdNo,ProdName");
            // Given ProdNo as the key, the Price and MinNum columns and the earlier rows, so the
            // new list is built from the checked products together with the previous row data.
            List.SetValue("ProdNo", new vstring("Price", "MinNum"), ExpList);

            View.SetData(List);
        }

        /// <summary>
        /// 加载商品信息
        /// </summary>
        /// <param name="Kay"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        smap OnListProdNewRow(string Kay, string Value)
        {
            // Only a new row typed by product number is filled; any other column returns null.
            if (Kay != "ProdNo") return null;

            //获取数据
            string ProdNo = Value;
            ProdMeta Info = m_ProdOpera.FindProdInfo(ProdNo);
            // An unknown product number also yields null.
            if (Info == null) return null;

            smap Meta = Info.GetValue();
            // A new row starts with a minimum order of 0.
            Meta.Add("MinNum", "0");

            return Meta;
        }

        /// <summary>
        /// 变更行信息
        /// </summary>
        /// <param name="Kay"></param>
        /// <param name="Info"></param>
        void OnListProdChanged(string Kay, smap Info, int Row, ListViewData View)
        {
            if (Kay == "ProdNo")
            {
                // Reloads the row from the product data when its number changes, and leaves it
                // unchanged if the number matches no product.
                ProdMeta Meta = m_ProdOpera.FindProdInfo(Info[Kay]);
                if (Meta == null) return;
                View.SetRowData(Row, Meta.GetValue());
            }
        }

        /// <summary>
        /// 商品列表
        /// </summary>
        /// <param name="kay"></param>
        /// <param name="ListView"></param>
        void OnProdListCreate(string kay, ListViewData ListView)
        {
            // The lookup offers every product from GetProdList, searched by the columns ProdOpera
            // supplies.
            vmap Prod = m_ProdOpera.GetProdList().ToVmap();
            smap Column = ProdOpera.GetProdSearchColumn();
            ListView.Edit.SetSearchLookUpEdit("ProdNo", Column, Prod, "");
            ListView.Edit.SetEdit("Price");
            ListView.Edit.SetEdit("MinNum");

            ListView.Edit.SetCallChanged(OnListProdChanged); //变更
            // Rows added in the grid are prefilled by OnListProdNewRow.
            ListView.Source.SetNewItemRow(OnListProdNewRow, true);
        }


        /// <summary>
        /// 图片列表
        /// </summary>
        void OnImgListCreate(string kay, ExplorerViewData ExplorerView)
        {
            // Each image entry's thumbnail is loaded lazily through OnImgShowLoad.
            ExplorerView.InstColumn(new ExplorerColumn(OnImgShowLoad) { Title = "FileName" });

            //右键菜单
            ExplorerView.Context.AddButton(new ContextButtonStyle() { Icon = ContextButtonIcon.Del }, OnImgDel);
        }

        /// <summary>
        /// 加载图片缩略图
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        Image OnImgShowLoad(smap Info)
        {
            return m_ResourOprea.GetThumbnailImage(new ResourMeta(Info));
        }

        /// <summary>
        /// 删除图片
        /// </summary>
        /// <param name="Row"></param>
        void OnImgDel(string Kay, int Row, smap Info, ExplorerViewData ExplorerView)
        {
            // Removes the row only from the list; the stored row goes away at the next save, which
            // deletes and re-inserts all image rows.
            ExplorerView.Source.DelRowData(Row);
        }

        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="e"></param>
        void OnImgAdd(FieldEvent e)
        {
            OpenFileView.FileMeta File = OpenFileView.Show(this, OpenFileView.FileType.Picture);
            // A cancelled file dialog adds nothing.
            if (File == null) return;

            // Holds the file name and full path; the file itself is uploaded only in OnDataSave.
            ResourMeta Resor = new ResourMeta(File.SafeFileName, File.FileName);
            ExplorerViewData List = e.Bind.GetFieldExplorerView("ImgList");
            List.Source.AddRowData(Resor.GetValue());
        }


        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="Bind"></param>
        void OnDataRead(LayoutBind Bind)
        {
            string SuppNo = Bind.GetFieldValue("SuppNo");
            // A supplier without a number, such as a new record, loads no child rows.
            if (SuppNo == "") return;

            //商品信息
            vmap ProdList = m_DB.GetSqlTable("Purc_SuppProd", new DBWhere("SuppNo", SuppNo), null);
            // Stored rows hold only SuppNo, ProdNo, Price and MinNum (see OnDataSave), so product
            // names are added from ProdNo for display.
            m_ProdOpera.ExtendProdInfo(ProdList, "ProdName", "ProdNo");
            Bind.GetFieldListView("ProdList").SetData(ProdList);

            //资源文件
            vmap ResorList = m_DB.GetSqlTable("Purc_SuppResour", new DBWhere("SuppNo", SuppNo), null);
            Bind.SetFieldSource("ImgList", ResorList);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="Bind"></param>
        bool OnDataSave(LayoutBind Bind, DBSql sql)
        {
            string SuppNo = Bind.GetFieldValue("SuppNo");
            // A save without a supplier number is refused before any upload or SQL is queued.
            if (SuppNo == "") return false;

            //上传图片
            ResourList ResorList = new ResourList(Bind.GetFieldExplorerView("ImgList").GetData());
            // Images are uploaded before any SQL is queued, so a failed upload stops the save with
            // nothing added to the batch.
            if (m_ResourOprea.UploadFile("Track", ResorList, null) == false)
            {
                return ToastView.Show(this, "上传图片失败!");
            }

            //保存图片列表
            vmap ResorData = ResorList.ToVmap();
            // Each image row gets the supplier number and a position number counting from 0, so
            // three images get PID 0, 1 and 2 in list order.
            int PID = 0; ResorData.AddExtend(new smap("SuppNo", SuppNo)); ResorData.ForEach(item => item["PID"] = (PID++).ToStr());

            //商品信息
            vmap ProdList = Bind.GetFieldListView("ProdList").GetData();
            // Empty price or quantity cells become "0", so a row with Price "" and MinNum "5" is
            // stored as 0 and 5.
            ProdList.Where(s => s["Price"] == "").ForEach(s => s["Price"] = "0");
            ProdList.Where(s => s["MinNum"] == "").ForEach(s => s["MinNum"] = "0");
            ProdList.AddExtend(new smap("SuppNo", SuppNo));

            //保存
            sql.AddDel("Purc_SuppProd", new DBWhere("SuppNo", SuppNo));
            // Only these four columns are inserted, so display columns such as ProdName are
            // dropped.
            sql.AddInsert("Purc_SuppProd", ProdList.CutKay("SuppNo,ProdNo,Price,MinNum"));
            
            sql.AddDel("Purc_SuppResour", new DBWhere("SuppNo", SuppNo));
            sql.AddInsert("Purc_SuppResour", ResorData);

            return true;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="Data"></param>
        bool OnDataDel(smap Data, DBSql sql)
        {
            string SuppNo = Data["SuppNo"];
            // Removes the supplier's product and image rows in the same batch as the delete.
            sql.AddDel("Purc_SuppProd", new DBWhere("SuppNo", SuppNo));
            sql.AddDel("Purc_SuppResour", new DBWhere("SuppNo", SuppNo));
            return true;
        }
    }
}
