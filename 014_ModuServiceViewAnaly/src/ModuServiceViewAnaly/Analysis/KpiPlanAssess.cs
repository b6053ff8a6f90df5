/*
 * Shows a dialog for editing one assessment item of a performance plan. Show builds the field
 * bindings, creates the form from them, fills it from the item's current values and opens it. On
 * confirm, the edited values are written back through m_Assess.SetValue. InitBind must run before
 * the form's Init, and InitData after it, because each step uses what the previous one set up.
 */
using System;
using ModuBase;
using ModuHandleBase;
using ModuControl;
using ModuViewBind;
using ModuViewForm;
using ModuServiceView;
using ModuServiceControl;
using ModuHandleCard;
using ModuHandleAnaly;

//绩效考核 - 考核项明细
//==================================================

namespace ModuServiceViewAnaly
{
    class KpiPlanAssess : BaseBox
    {
        //视图绑定
        private ViewBind m_ViewBind;
        //编辑视图
        private FormSimpEdit m_ViewFrom;
        //卡片操作
        private CardOpera m_CardOpera;
        //考核项
        private KpiPlanAssessMeta m_Assess;

        //**** 实现 ******************

        //构造函数
        public KpiPlanAssess(KpiPlanAssessMeta Assess)
        {
            m_Assess = Assess;
        }

        protected override bool Show()
        {
            InitBind();

            m_ViewFrom = new FormSimpEdit("考核项");
            m_ViewFrom.Init(m_ViewBind);
            m_ViewFrom.SetViewSize(500, 400);
            m_ViewFrom.SetConfirmtCall(OnConfirm);

            InitData();

            return AddDialog(m_ViewFrom);
        }
        private void InitBind()
        {
            //初始化
            m_CardOpera = new CardOpera(m_Connect);
            //视图绑定
            ViewBind Bind = new ViewBind();
            Bind.AddField(new FieldEdit("名称", "Name", FieldEdit.TextType.String));
            Bind.AddField(new FieldComboBox("类型", "Type", KpiOpera.GetAssessTypeMap(), new FieldComboBox.ItemStyle() { DefaultOne = true }));
            Bind.AddField(new FieldEdit("系数", "Coef"));
            // Product, payment and hour ranges are picked through their own selection views
            // instead of being typed in.
            Bind.AddField(new FieldButtonEdit("商品范围", "LimitProd", new ProdSelectView(m_Connect, ProdSelectRange.GoodProduct)));

            Bind.AddField(new FieldButtonEdit("支付方式", "LimitPay", new PayTypeSelectView(m_Connect)));
            Bind.AddField(new FieldComboChecked("单据类型", "LimitExchType", HandleOpera.GetExchTypeMap()));
            Bind.AddField(new FieldButtonEdit("时段范围","HourRange",new HourSelectView()));

            // The product range field appears only for the product-based types, while the payment
            // and document type limits appear only for the Pay type.
            Bind.SetLimitShow("LimitProd", "Type", KpiAssessType.Prod, KpiAssessType.ProdByRange, KpiAssessType.ProdByBrand,
                        KpiAssessType.ProdByClass, KpiAssessType.ProdByCount, KpiAssessType.ProdByAmount);
            Bind.SetLimitShow("LimitPay", "Type", KpiAssessType.Pay);
            Bind.SetLimitShow("LimitExchType", "Type", KpiAssessType.Pay);

            // Name must be filled in before the form can be confirmed.
            Bind.SetNoNull("Name");

            m_ViewBind = Bind;
        }
        private void InitData()
        {
            m_ViewFrom.SetData(m_Assess.GetValue());
        }
        private bool OnConfirm()
        {
            smap Info = m_ViewFrom.GetData();

            // The edited form data replaces the item's values.
            m_Assess.SetValue(Info);

            return true;
        }
    }
}
