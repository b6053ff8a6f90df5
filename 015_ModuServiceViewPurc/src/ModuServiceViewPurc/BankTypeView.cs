/*
 * Shows the Purc_BankType table as an editable list keyed by BankNo: InitBind builds the table
 * binding and the three field bindings, and Show passes both to a FormViewList before adding it as
 * a child form.
 */
using ModuBase;
using ModuBind;
using ModuServiceView;
using ModuViewBind;
using ModuViewForm;

namespace ModuServiceViewPurc
{
    class BankTypeView : BaseView
    {
        private TableBind m_TableBind;
        private ViewBind m_ViewBind;

        public override void Show()
        {
            // InitBind has to run first because View.Init reads both fields that it fills.
            InitBind();

            FormViewList View = new FormViewList("付款账户");
            View.Init(m_ViewBind, m_TableBind);
            View.SetSwitchDisable("Disable");
            AddChildForm(View);
        }

        private void InitBind()
        {
            m_TableBind = new TableBind("Purc_BankType", "BankNo", m_Connect);

            ViewBind ViewBind = new ViewBind();
            ViewBind.AddField(new FieldEdit("账户编号", "BankNo"));
            ViewBind.AddField(new FieldEdit("账户名称", "BankName"));
            ViewBind.AddField(new FieldSwitch("停用", "Disable"));

            // BankNo and BankName may not be left empty, while the Disable switch may.
            ViewBind.SetNoNull("BankNo,BankName");
            m_ViewBind = ViewBind;
        }
    }
}
