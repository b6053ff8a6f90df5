/*
 * Edits the tree of analysis report categories stored in Analy_DesignCate. Show builds the table
 * and field bindings first and then hands them to a FormViewTree, which does the listing and
 * editing.
 */
using ModuBase;
using ModuBind;
using ModuServiceView;
using ModuViewBind;
using ModuViewForm;

namespace ModuServiceHtmlChart
{
    class DesignCateView : BaseView
    {
        private TableBind m_TableBind;
        private ViewBind m_ViewBind;

        public override void Show()
        {
            this.InitBind();
            var form = new FormViewTree("分析报表类别");
            form.Init(m_ViewBind, m_TableBind);

            this.AddChildForm(form);
        }

        private void InitBind()
        {
            // Rows are keyed by CateNo, shown by CateName, and nested through the PareNo parent
            // key.
            m_TableBind = new TableBind("Analy_DesignCate", "CateNo", "CateName", m_Connect);
            m_TableBind.SetParentKey("PareNo");

            // The parent choices start with an empty key so a category can sit at the top level,
            // followed by every category read at build time. A category added later does not
            // appear here until the view is built again.
            var cateMap = new ModuBase.smap("", "顶层");
            cateMap.AddRange(m_TableBind.GetData(null, null).Tosmap("CateNo", "CateName"));

            var viewBind = new ViewBind();
            viewBind.AddField(new FieldComboBox("上级类别", "PareNo", cateMap));
            viewBind.AddField(new ModuViewBind.FieldEdit("类别编号", "CateNo", ModuViewBind.FieldEdit.TextType.QWER));
            viewBind.AddField(new ModuViewBind.FieldEdit("类别名称", "CateName", ModuViewBind.FieldEdit.TextType.QWER));

            // Only number and name are list columns; the parent is set through the edit field.
            viewBind.SetColumnView("CateNo,CateName");

            m_ViewBind = viewBind;
        }
    }
}
