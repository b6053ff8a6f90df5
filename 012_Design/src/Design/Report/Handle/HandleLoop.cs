/*
 * Sets up the editor for loop queries in a design. AddView adds a loop-type combo box and a
 * "LoopList" list view. Init keeps the box and form and fills that list from a DesignLoopList.
 * GetFieldLis reads the edited rows back into a new DesignLoopList. OnLoopListCreate builds the
 * list's columns and editors, and offers offset fields taken from the design's date-type
 * where-conditions.
 */
using ModuBase;
using ModuControl;
using ModuHandleBI;
using ModuServiceView;
using ModuViewBind;
using ModuViewForm;
using System;
using System.Linq;

namespace ModuServiceHtmlChart.Handle
{
    class HandleLoop
    {
        private BaseBox m_BaseBox;
        private FormSimpEdit m_ViewFrom;
        private DesignInfoMeta m_DesignInfo;

        public HandleLoop(DesignInfoMeta Info)
        {
            m_DesignInfo = Info;
        }

        public void Init(BaseBox Box, FormSimpEdit View, DesignLoopList List)
        {
            this.m_BaseBox = Box;
            this.m_ViewFrom = View;
            this.m_ViewFrom.GetListView("LoopList").SetData(List.ToVmap());
        }

        public void AddView(ViewBind View)
        {
            View.AddField(new FieldComboBox("循环查询", "LoopType", DesignOpera.GetLoopTypeMap()));

            View.AddField(new ModuViewBind.FieldListView("LoopList", this.OnLoopListCreate));
            // The loop list is shown only while LoopType is set to DesignLoopType.Loop.
            View.SetLimitShow("LoopList", "LoopType", DesignLoopType.Loop);
        }

        public DesignLoopList GetFieldLis()
        {
            // m_ViewFrom is assigned only in Init, so this call needs Init to have run first.
            return new DesignLoopList(m_ViewFrom.GetListView("LoopList").GetData());
        }

        private smap GetTimeField()
        {
            // Only where-conditions of date or interval types qualify, because offsets are applied
            // to a time field.
            var filterList = this.m_DesignInfo.WhereList.Where(s => sys.IsIn(s.Type, ModuHandleBI.DesignWhereType.BillDate, ModuHandleBI.DesignWhereType.DateTime, ModuHandleBI.DesignWhereType.DateYear, ModuHandleBI.DesignWhereType.DateMonth, ModuHandleBI.DesignWhereType.SeasonFour, ModuHandleBI.DesignWhereType.Interval, ModuHandleBI.DesignWhereType.Date));
            // Maps each matching condition's Field to its Name, which fills the DiffField combo
            // box.
            return filterList.Tosmap((Kay) => { return Kay.Field; }, (Val) => { return Val.Name; });
        }

        private void OnLoopListCreate(string kay, ListViewData ListView) 
        {
            ListView.InstColumn(new smap("Name", "名称", "DiffField", "偏移字段", "DiffType", "偏移类型", "DiffValue", "偏移值"));
            ListView.Edit.SetEdit("Name");
            ListView.Edit.SetComboBox("DiffField", this.GetTimeField());
            ListView.Edit.SetComboBox("DiffType", ModuHandleBI.DesignOpera.GetDataDateDiffMap());
            ListView.Edit.SetEdit("DiffValue");
            // A newly added row starts from the columns of an empty DesignFieldMeta.
            ListView.Source.SetNewItemRow(new ModuHandleBI.DesignFieldMeta().GetColumns());
        }
    }
}
