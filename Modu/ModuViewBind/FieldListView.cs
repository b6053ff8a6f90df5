/*
 * Table field backed by a ListViewData stored in the control's Tag. Rows normally pass through
 * SetControlSource and GetControlSource, and the field is NoData. The Fields overload makes it a
 * value field instead: GetControlData packs the rows into one string, and Convert turns that
 * string back into rows on load. Column headers, when given, are installed before the Create
 * callback runs.
 */
using System;
using System.Windows.Forms;
using ModuBase;
using ModuControl;

namespace ModuViewBind
{
    // 表格字段：数据经 SetFieldSource/GetFieldSource；给了 Fields 时表格行作为字段值（行以 , 分隔，列以 | 分隔），读入时由 Convert 转回行
    public class FieldListView : FieldBind
    {
        private smap m_Column = null;
        private Action<string, ListViewData> m_Create;
        private vstring m_Fields = null;
        private Func<string, string, vmap> m_Convert;

        public FieldListView(string Kay, Action<string, ListViewData> Create)
        {
            this.Kay = Kay;
            NoData = true;
            m_Create = Create;
        }

        public FieldListView(string Name, string Kay, smap Column, Action<string, ListViewData> Create) : this(Kay, Create)
        {
            this.Name = Name;
            m_Column = Column;
        }

        public FieldListView(string Name, string Kay, smap Column) : this(Name, Kay, Column, null)
        {
        }

        public FieldListView(string Name, string Kay, Action<string, ListViewData> Create, string Fields, Func<string, string, vmap> Convert) : this(Kay, Create)
        {
            this.Name = Name;
            // Only this overload takes part in GetData.
            NoData = false;
            m_Fields = sys.separ(Fields, ',');
            m_Convert = Convert;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            ListViewData List = new ListViewData();
            if (m_Column != null) List.InstColumn(m_Column);
            if (m_Create != null) m_Create(Kay, List);
            Control Result = List.GetControl();
            Result.Tag = List;
            return Result;
        }

        public override void SetControlData(LayoutBind Bind, Control control, smap data)
        {
            // Without Fields, form data is ignored; with Fields, Convert receives the key and the
            // packed string.
            if (m_Fields != null && data.find(Kay)) ((ListViewData)control.Tag).SetData(m_Convert(Kay, data[Kay]));
        }

        public override smap GetControlData(LayoutBind Bind, Control control)
        {
            vstring Rows = new vstring();
            foreach (smap Row in ((ListViewData)control.Tag).GetData().each())
            {
                vstring Values = new vstring();
                // Without Fields, each row gives no values, so the packed result is empty.
                foreach (string Field in m_Fields ?? new vstring()) Values.Add(Row[Field]);
                // Rows whose chosen columns are all empty are dropped. For example, Fields
                // "sku,qty" with rows {A,2} and {"",""} gives "A|2".
                if (Values.Where(s => s != "").size() > 0) Rows.Add(Values.ToStr("|"));
            }
            return new smap(Kay, Rows.ToStr(","));
        }

        public override void SetControlSource(LayoutBind Bind, Control control, vmap data)
        {
            ((ListViewData)control.Tag).SetData(data);
        }

        public override vmap GetControlSource(LayoutBind Bind, Control control)
        {
            return ((ListViewData)control.Tag).GetData();
        }
    }
}
