/*
 * Edits one DesignWhereMeta, a query condition, in a single-page form whose fields are paired with
 * chained selector values. Show builds the layout, loads the meta and opens the dialog. OnConfirm
 * checks the bound data before writing the form values back. A fixed binding keeps its rows in an
 * editable Kay,Name list, and a SQL binding is checked with DBCalcuSql.VerifSQL.
 */
using DevExpress.XtraEditors.Repository;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBI;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;

namespace ModuServiceHtmlChart.Box
{
    class DesignWhere : BaseBox
    {
        private ViewBind m_ViewBind;
        private FormSimpEdit m_ViewFrom;

        private DesignWhereMeta m_Where;

        public DesignWhere(DesignWhereMeta Where)
        {
            m_Where = Where;
        }

        protected override bool Show()
        {
            InitBind();
            m_ViewFrom = new FormSimpEdit("查询条件");
            m_ViewFrom.Init(m_ViewBind);
            m_ViewFrom.SetViewSize(800, 600);
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            InitData();
            return AddDialog(m_ViewFrom);
        }

        private void InitBind()
        {
            ViewBind ViewOne = new ViewBind();
            ViewOne.AddField(new FieldEdit("名称", "Name"),
                new FieldComboBox("类型", "Type", DesignOpera.GetWhereTypeMap(), new FieldComboBox.ItemStyle() { DefaultOne = true }));
            // Field is an MRU editor seeded with four column names and an empty default. SetNoNull
            // below makes it required along with Name.
            ViewOne.AddField(new FieldMruEdit("字段", "Field", new ModuBase.vstring("OptTime", "ShopNo", "ProdNo", "PayNo"), ""), new FieldEdit("排序", "Sort"));

            ViewOne.AddField(new FieldComboBox("绑定类型", "BindType", DesignOpera.GetDataBindTypeMap(), null), null);
            ViewOne.AddField(new FieldListView("数据明细", "BindFixed", OnFixedListCreate, "Kay,Name", OnFixedDataConvert), null);
            ViewOne.AddField(new FieldMemo("SQL语句", "BindSql"), null);
            ViewOne.AddField(new FieldHint(" ", "SqlHint", "结果集 Kay,Name"), null);
            ViewOne.AddField(new FieldComboBox("数据类型", "FixedType", DesignOpera.GetDataFixedTypeMap()), null);
            ViewOne.AddField(new FieldEdit("范围值", "FixedRange"), null);
            ViewOne.AddField(new FieldComboBox("默认日期", "DateMode", DesignOpera.GetDataDateModeMap()), null);
            ViewOne.AddField(new FieldEdit("自定义值", "DateCustom"), null);
            ViewOne.AddField(new FieldEdit("原字段", "DiffField"), new FieldComboBox("偏移类型", "DiffType", DesignOpera.GetDataDateDiffMap()));
            ViewOne.AddField(new FieldEdit("偏移值", "DiffValue"), null);

            // The SetLimitShow pairs form a chain. Type selects BindType, which selects BindFixed
            // or the SQL memo with its hint. For Motor, FixedType selects FixedRange or DateMode,
            // and DateMode Custom selects DateCustom.
            ViewOne.SetLimitShow("BindType", "Type", DesignWhereType.Compile, DesignWhereType.Rule, DesignWhereType.Screen, DesignWhereType.Filter);
            ViewOne.SetLimitShow("BindFixed", "BindType", DesignDataBindType.Fixed);
            ViewOne.SetLimitShow("BindSql,SqlHint", "BindType", DesignDataBindType.Sql);

            ViewOne.SetLimitShow("FixedType", "Type", DesignWhereType.Motor);
            ViewOne.SetLimitShow("FixedRange", "FixedType", DesignDataFixedType.DateRange, DesignDataFixedType.DiffRange, DesignDataFixedType.NumberRange, DesignDataFixedType.MinNumber, DesignDataFixedType.MaxNumber);
            ViewOne.SetLimitShow("DateMode", "FixedType", DesignDataFixedType.DateQuick);
            ViewOne.SetLimitShow("DateCustom", "DateMode", DesignDataDateMode.Custom);

            // The three offset fields are paired only with DiffSum.
            ViewOne.SetLimitShow("DiffType", "Type", DesignWhereType.DiffSum);
            ViewOne.SetLimitShow("DiffField", "Type", DesignWhereType.DiffSum);
            ViewOne.SetLimitShow("DiffValue", "Type", DesignWhereType.DiffSum);

            ViewOne.SetNoNull("Name,Field");
            m_ViewBind = ViewOne;
        }

        private void OnFixedListCreate(string kay, ListViewData ListView)
        {
            // The column keys Kay and Name match the list passed to FieldListView, the converter
            // below and the result-set columns named in the SqlHint text.
            ListView.InstColumn(new smap("Kay", "键", "Name", "名称", "", "", "", "", new string[] { }));
            ListView.Edit.SetEdit("Kay");
            ListView.Edit.SetEdit("Name");
            ListView.Source.SetNewItemRow();
        }

        private vmap OnFixedDataConvert(string kay, string value)
        {
            // Turns the stored string into a vmap with the columns Kay and Name.
            return sys.stringTovvector(value).ToVmap("Kay,Name");
        }

        private void InitData()
        {
            m_ViewFrom.SetData(m_Where.GetValue());
        }

        private bool OnConfirm()
        {
            smap pData = m_ViewFrom.GetData();

            // BindType is compared with the sys._i form of each enum. These checks read BindType
            // whatever Type is selected.
            if (pData["BindType"] == sys._i(DesignDataBindType.Fixed) && pData["BindFixed"] == "")
                return ToastView.Show(this, "固定数据 不能位空！");

            if (pData["BindType"] == sys._i(DesignDataBindType.Sql))
            {
                // Emptiness is checked first so VerifSQL only sees non-empty SQL, and its message
                // is shown on failure.
                if (pData["BindSql"] == "")
                    return ToastView.Show(this, "SQL 不能为空！");

                string sMessage;
                if (!DBCalcuSql.VerifSQL(pData["BindSql"], out sMessage))
                    return ToastView.Show(this, sMessage);
            }

            // This line is reached only after both binding checks pass.
            m_Where.SetValue(pData);
            return true;
        }
    }
}
