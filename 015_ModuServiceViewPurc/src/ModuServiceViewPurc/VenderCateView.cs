/*
 * Maintains the vendor category tree stored in the Purc_VenderCate table, keyed by CateNo, with
 * names in CateName and parents in PareNo. InitBind builds the table binding and the field layout,
 * then Show hands both to a tree form.
 */
using ModuBase;
using ModuBind;
using ModuServiceView;
using ModuViewBind;
using ModuViewForm;

namespace ModuServiceViewPurc
{
    internal class VenderCateView : BaseView
    {
        private TableBind m_TableBind;
        private ViewBind m_ViewBind;

        public override void Show()
        {
            InitBind();
            FormViewTree FormTree = new FormViewTree("厂家类别");
            FormTree.Init(m_ViewBind, m_TableBind);
            this.AddChildForm(FormTree);
        }

        private void InitBind()
        {
            m_TableBind = new TableBind("Purc_VenderCate", "CateNo", "CateName", m_Connect);
            m_TableBind.SetParentKey("PareNo");

            // The parent choices start with a top-level entry followed by every existing category,
            // and the list is read only once, when the view opens.
            smap ParentCate = new smap("", "顶层");
            ParentCate.AddRange(m_TableBind.GetData().Tosmap("CateNo", "CateName"));

            ViewBind vBind = new ViewBind();
            vBind.AddField(new FieldComboBox("上级类别", "PareNo", ParentCate));
            vBind.AddField(new FieldEdit("类别编号", "CateNo"));
            vBind.AddField(new FieldEdit("类别名称", "CateName"));
            vBind.SetColumnView("CateNo,CateName");
            m_ViewBind = vBind;
        }
    }
}
