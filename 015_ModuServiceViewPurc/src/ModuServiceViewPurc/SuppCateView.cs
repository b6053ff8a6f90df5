/*
 * Edits the supplier category tree stored in Purc_SuppCate, keyed by CateNo, labelled by CateName
 * and linked to its parent through PareNo. The parent choices are read once in InitBind.
 */
using ModuBase;
using ModuBind;
using ModuServiceView;
using ModuViewBind;
using ModuViewForm;

namespace ModuServiceViewPurc
{
    class SuppCateView : BaseView
    {
        private TableBind m_TableBind;
        private ViewBind m_ViewBind;

        public override void Show()
        {
            InitBind();

            FormViewTree View = new FormViewTree("供应商类别");
            View.Init(m_ViewBind, m_TableBind);
            AddChildForm(View);
        }

        private void InitBind()
        {
            m_TableBind = new TableBind("Purc_SuppCate", "CateNo", "CateName", m_Connect);
            m_TableBind.SetParentKey("PareNo");

            // The empty key labelled as top level lets a category have no parent, and the other
            // entries are all categories present when the view opens.
            smap CateMap = new smap { { "", "顶层" } };
            CateMap.AddRange(m_TableBind.GetData(null, null).Tosmap("CateNo", "CateName"));

            ViewBind ViewBind = new ViewBind();
            ViewBind.AddField(new FieldComboBox("上级类别", "PareNo", CateMap));
            ViewBind.AddField(new FieldEdit("类别编号", "CateNo"));
            ViewBind.AddField(new FieldEdit("类别名称", "CateName"));

            ViewBind.SetColumnView("CateNo,CateName");
            m_ViewBind = ViewBind;
        }
    }
}
