/*
 * A dialog that updates a set of supplier rows in Purc_SuppInfo in one batch. The user picks a
 * comma-separated supplier list and ticks which optional fields to apply. GetEditData keeps only
 * ticked fields, and OnConfirm splits the supplier list with Split(200), adds one update per group
 * to a single DBSql and runs it.
 */
using ModuControl;
using ModuHandleBase;
using ModuServiceControl;
using ModuServiceView;
using ModuViewBind;
using ModuBase;
using ModuViewBox;
using ModuViewForm;

namespace ModuServiceViewPurc
{
    class SuppBatchBox : BaseBox
    {
        private BaseDB m_BaseDB;
        private FormSimpEdit m_ViewFrom;
        private ProdOpera m_ProdOpera;

        protected override bool Show()
        {
            m_ViewFrom = new FormSimpEdit("批量修改");
            InitBind();
            m_ViewFrom.SetViewSize(600, 450);
            m_ViewFrom.SetConfirmtCall(OnConfirm);

            return AddDialog(m_ViewFrom);
        }

        private void InitBind()
        {
            // The updates run against the server database from m_Connect.
            m_BaseDB = m_Connect.GetServerDB();
            m_ProdOpera = new ProdOpera(m_Connect);

            ViewBind ViewBind = new ViewBind();
            ViewBind.AddField(new FieldButtonEdit("供应商范围", "SuppInfo", new SuppSelectView(m_Connect)));

            ViewBind ShopBind = new ViewBind("门店范围");
            ShopBind.AddField(new FieldCheck("使用门店", "IsShopInfo"), new FieldButtonEdit("使用门店", "ShopInfo", new ShopSelectView(m_Connect)));
            ViewBind.AddTabbedField(ShopBind);

            // The check box column is fixed at 105 wide.
            ViewBind.SetStyle("IsShopInfo", new FieldStyle { Width = 105 });

            m_ViewFrom.Init(ViewBind);
        }

        private smap GetEditData()
        {
            smap Data = m_ViewFrom.GetData();
            smap SetMap = new smap();

            // Each key that starts with "Is" is a check box. Dropping its first two characters
            // gives the field it guards, so IsShopInfo guards ShopInfo, which is copied only when
            // the box value is "1".
            vstring IsKaysVec = sys.separ("IsShopInfo", ',');
            string Kay;
            foreach (string IsKay in IsKaysVec.each())
            {
                Kay = sys.SubString(IsKay, 2);
                if (Data[IsKay] == "1") SetMap.Add(Kay, Data[Kay]);
            }

            return SetMap;
        }

        private bool OnConfirm()
        {
            smap Data = m_ViewFrom.GetData();

            // An empty supplier range or no ticked field stops the confirm, and the result of
            // ToastView.Show becomes the return value.
            if (Data["SuppInfo"] == "")
                return ToastView.Show(this, "请修改要修改的供应商！");

            vstring SuppVec = sys.separ(Data["SuppInfo"], ',');
            smap EditMap = GetEditData();

            if (EditMap.size() == 0)
                return ToastView.Show(this, "请勾选要修改的项目！");

            DBSql Sql = new DBSql();
            // Each group from Split(200) gets its own update of the same EditMap, restricted by
            // its supplier numbers.
            foreach (vstring SuppMap in SuppVec.Split(200).each())
            {
                Sql.AddUp("Purc_SuppInfo", EditMap, new DBWhere("SuppNo", SuppMap));
            }

            if (!m_BaseDB.ExecyteSQL(Sql, true))
            {
                return ToastView.Show(this, "修改失败！");
            }

            return true;
        }
    }
}
