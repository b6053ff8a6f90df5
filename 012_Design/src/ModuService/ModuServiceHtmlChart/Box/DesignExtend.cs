/*
 * Builds and runs a dialog that edits one DesignExtendMeta. Show builds the field layout, creates
 * the form on it, loads the meta's current values and hands the form to AddDialog. A Type combo
 * picks the extension kind, and six tabs (dictionary, SQL, SQL field list, custom field, price,
 * unit) are each paired with the Type values they belong to. Combo change handlers refill the
 * target pick lists, and the price and unit parameter editors build their columns when their lists
 * are created. OnConfirm checks the fields required by the chosen Type and writes the data back to
 * the meta only when every check passes.
 */
using DevExpress.XtraEditors;
using ModuBase;
using ModuControl;
using ModuHandleBase;
using ModuHandleBI;
using ModuHandlePrice;
using ModuHandleReport;
using ModuHandleSyem;
using ModuHandleTrack;
using ModuServiceControl;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;
using System;
using System.Windows.Forms;

namespace ModuServiceHtmlChart.Box
{
    class DesignExtend : BaseBox
    {
        private ViewBind m_ViewBind;
        private FormSimpEdit m_ViewFrom;

        /// <summary>
        /// The meta being edited; it is read once in InitData and overwritten only by a successful
        /// OnConfirm.
        /// </summary>
        private DesignExtendMeta m_Extend;

        public DesignExtend(DesignExtendMeta Extend)
        {
            m_Extend = Extend;
        }

        /// <summary>
        /// Order matters: the bind must exist before Init, and SetData runs after the form is built
        /// so loaded values land in existing fields.
        /// </summary>
        protected override bool Show()
        {
            InitBind();
            m_ViewFrom = new FormSimpEdit("数据扩展");
            m_ViewFrom.Init(m_ViewBind);
            m_ViewFrom.SetViewSize(800, 600);
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            InitData();
            return AddDialog(m_ViewFrom);
        }

        private void InitBind()
        {
            ViewBind ViewOne = new ViewBind();
            // The field keys given here and in the tabs (Type, Field, Name, Sort, DictField,
            // DynamSql and so on) are the keys OnConfirm later reads from GetData.
            ViewOne.AddField(new FieldComboBox("类型", "Type", DesignOpera.GetExtendTypeMap(), new FieldComboBox.ItemStyle() { DefaultOne = true })
                , new FieldEdit("主键", "Field"));
            ViewOne.AddField(new FieldEdit("名称", "Name"),
                new FieldEdit("排序", "Sort"));

            ViewBind ViewTwo = new ViewBind("基础数据", "DictView");
            // The target combos start with an empty smap; their items come from OnDictTypeChanged
            // and OnCustomTypeChanged when the matching type combo changes.
            ViewTwo.AddField(new FieldComboBox("类型", "DictType", DesignOpera.GetDictTypeMap(), OnDictTypeChanged), null);
            ViewTwo.AddField(new FieldComboChecked("目标", "DictField", new smap()), null);

            ViewBind ViewThr = new ViewBind("Sql语句", "DynamView");
            ViewThr.AddField(new FieldMemo("", "DynamSql"), null);
            ViewBind ViewFou = new ViewBind("字段列表", "FieldView");
            ViewFou.AddField(new FieldListView("", "DynamField", OnFieldListCreate, "Field,Name,Type", OnFieldDataConvert), null);

            ViewBind ViewSix = new ViewBind("自定义字段", "CustomView");
            ViewSix.AddField(new FieldComboBox("类型", "CustomType", CustomFieldOpera.GetModuTypeMap(), OnCustomTypeChanged), null);
            ViewSix.AddField(new FieldComboChecked("目标", "CustomField", new smap()), null);

            ViewBind ViewFiv = new ViewBind("指定价格", "PriceView");
            ViewFiv.AddField(new FieldButtonEdit("参数", "PriceParam", new ListParamView(OnPriceListCreate)), null);

            ViewBind ViewEig = new ViewBind("包装单位", "UnitView");
            ViewEig.AddField(new FieldButtonEdit("参数", "UnitParam", new ListParamView(OnUnitListCreate)), null);

            // Each SetLimitShow pairs a field or tab key with the Type values listed after it.
            // Field is paired with Dict, Dynam and Custom, the same three types for which
            // OnConfirm requires it. Price and Unit use only their own parameter tabs.
            ViewOne.AddTabbedField(ViewTwo, ViewThr, ViewFou, ViewSix, ViewFiv, ViewEig);
            ViewOne.SetLimitShow("Field", "Type", DesignExtendType.Dict, DesignExtendType.Dynam, DesignExtendType.Custom);
            ViewOne.SetLimitShow("DictView", "Type", DesignExtendType.Dict);
            ViewOne.SetLimitShow("DynamView", "Type", DesignExtendType.Dynam);
            ViewOne.SetLimitShow("FieldView", "Type", DesignExtendType.Dynam);
            ViewOne.SetLimitShow("CustomView", "Type", DesignExtendType.Custom);
            ViewOne.SetLimitShow("PriceView", "Type", DesignExtendType.Price);
            ViewOne.SetLimitShow("UnitView", "Type", DesignExtendType.Unit);
            ViewOne.SetNoNull("Name");
            m_ViewBind = ViewOne;
        }

        private void OnDictTypeChanged(FieldEvent e, string Value)
        {
            // The combo value arrives as a string and becomes the enum through BaseExtend.ToInt.
            // This uses m_ViewFrom, which Show assigns after InitBind registers this handler.
            DesignDictType pType = (DesignDictType)BaseExtend.ToInt(Value);
            m_ViewFrom.SetFieldData("DictField", AnalyExtendDict.GetColumn(pType));
        }

        private void OnFieldListCreate(string kay, ListViewData ListView)
        {
            // The column keys match the "Field,Name,Type" list passed to FieldListView and used by
            // OnFieldDataConvert. Type is edited through the field-type combo.
            ListView.InstColumn(new smap("Field", "字段", "Name", "名称", "Type", "类型", "", "", new string[] { }));
            ListView.Edit.SetEdit("Field");
            ListView.Edit.SetEdit("Name");
            ListView.Edit.SetComboBox("Type", DesignOpera.GetFieldTypeMap());
            ListView.Source.SetNewItemRow();
        }

        private vmap OnFieldDataConvert(string kay, string value)
        {
            // Splits the stored string with sys.stringTovvector and maps the result onto the
            // Field, Name and Type column names, in that order.
            return sys.stringTovvector(value).ToVmap("Field,Name,Type");
        }

        private void OnCustomTypeChanged(FieldEvent e, string Value)
        {
            CustomModuType pType = (CustomModuType)BaseExtend.ToInt(Value);
            // Unlike the dictionary handler, this one queries through m_Connect, so each type
            // change reads the custom field list again. FieldKay becomes the item key and
            // FieldName the shown text.
            CustomFieldList pList = new CustomFieldOpera(m_Connect).GetCustomField(pType);
            m_ViewFrom.SetFieldData("CustomField", pList.Tosmap(s => s.FieldKay, s => s.FieldName));
        }

        /// <summary>
        /// Merges four sources into one key-to-label map for the GradeNo combo. Grade keys go in
        /// unchanged, plan keys get a "#" prefix, and grade keys are added a second time with a
        /// "Log" key prefix and a "历史-" label prefix. For an average-plan entry with key 3 and
        /// value P, the loop adds CostPrice-3, AvePrice-3, PurcPrice-3 and MonthPrice-3, each
        /// labelled P followed by its price suffix.
        /// </summary>
        private smap GetPlanPrice()
        {
            PriceOpera pOpera = new PriceOpera(m_Connect);
            smap pMap = new smap();
            pMap.Add(pOpera.GetGradeMap());
            pMap.Add(pOpera.GetPlanMap().MapKay(s => "#" + s));
            pMap.Add(pOpera.GetGradeMap().MapKay(s => "Log" + s).MapValue(s => "历史-" + s));

            map<string, string> MapAvePrice = pOpera.GetAvePlanMap();
            foreach (var kvp in MapAvePrice.each())
            {
                string value = kvp.Value;
                pMap.Add("CostPrice-" + kvp.Key, value + "-成本价");
                pMap.Add("AvePrice-" + kvp.Key, value + "-加权平均价");
                pMap.Add("PurcPrice-" + kvp.Key, value + "-上次采购价");
                pMap.Add("MonthPrice-" + kvp.Key, value + "-月度采购价");
            }

            return pMap;
        }

        private void OnPriceListCreate(VListViewData ListView)
        {
            // The columns come from the price calculation set with GradeNo mixed in. The loop sets
            // plain editors on pMap's keys, and the SetComboBox call that follows gives GradeNo
            // the GetPlanPrice combo.
            smap pMap = CustomCalcu.GetCalcuColumn(ReportCalcuType.Price);
            ListView.InstColumn(pMap.Mixin("GradeNo", "价格等级"));
            foreach (var kvp in pMap.each())
            {
                ListView.Edit.SetEdit(kvp.Key);
            }

            ListView.Edit.SetComboBox("GradeNo", GetPlanPrice());
        }

        private void OnUnitListCreate(VListViewData ListView)
        {
            // This follows the same pattern as the price list, with a UnitType column bound to the
            // product unit map.
            smap pMap = CustomCalcu.GetCalcuColumn(ReportCalcuType.Unit);
            ListView.InstColumn(pMap.Mixin("UnitType", "包装单位"));
            foreach (var kvp in pMap.each())
            {
                ListView.Edit.SetEdit(kvp.Key);
            }

            ListView.Edit.SetComboBox("UnitType", ProdUnitOpera.GetProdUnitMap());
        }

        private void InitData()
        {
            m_ViewFrom.SetData(m_Extend.GetValue());
        }

        private bool OnConfirm()
        {
            // All values are strings. Type is parsed to the enum, and an empty string counts as
            // missing.
            smap pData = m_ViewFrom.GetData();
            DesignExtendType pType = (DesignExtendType)BaseExtend.ToInt(pData["Type"]);
            // Each branch checks only the keys paired with that Type. A Type outside these five
            // goes straight to SetValue.
            if (pType == DesignExtendType.Dict)
            {
                if (pData["Field"] == "") return ToastView.Show(this, "主键 不能为空！");
                if (pData["DictField"] == "") return ToastView.Show(this, "目标 不能为空！");
            }
            else if (pType == DesignExtendType.Dynam)
            {
                if (pData["Field"] == "") return ToastView.Show(this, "主键 不能为空！");
                if (pData["DynamSql"] == "") return ToastView.Show(this, "SQL 不能为空！");
                if (pData["DynamField"] == "") return ToastView.Show(this, "目标字段 不能为空！");

                // VerifSQL runs only after the required-field checks pass, and its message is
                // shown as is on failure.
                string sMessage;
                if (!CustomOpera.VerifSQL(pData["DynamSql"], out sMessage))
                    return ToastView.Show(this, sMessage);
            }
            else if (pType == DesignExtendType.Custom)
            {
                if (pData["Field"] == "") return ToastView.Show(this, "主键 不能为空！");
                if (pData["CustomField"] == "") return ToastView.Show(this, "目标 不能为空！");
            }
            else if (pType == DesignExtendType.Price)
            {
                if (pData["PriceParam"] == "") return ToastView.Show(this, "参数 不能为空！");
            }
            else if (pType == DesignExtendType.Unit)
            {
                if (pData["UnitParam"] == "") return ToastView.Show(this, "参数 不能为空！");
            }
            // This line is reached only when no check returned early, so a failed check leaves the
            // meta untouched.
            m_Extend.SetValue(pData);
            return true;
        }
    }
}
