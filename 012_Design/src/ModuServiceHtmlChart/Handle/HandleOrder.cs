/*
 * Adds the order-binding fields to a design form and keeps them consistent. Choosing an order key
 * fills the view choices, and choosing a view fills the group and sum field choices. The two
 * button editors build their grids from the order key and view currently on the form. Every lookup
 * goes through a DesignOpera built from the connection, and a key with no handler leaves the
 * dependent fields unchanged. Init must run before either grid editor opens, because both read the
 * form through m_ViewFrom.
 */
using System;
using ModuBase;
using ModuBind;
using ModuViewBind;
using ModuViewForm;
using ModuViewBox;
using ModuControl;
using ModuHandleBI;
using ModuServiceView;
using ModuServiceReport;
using ModuServiceControl;
using ModuServiceHtmlChart.Box;

namespace ModuServiceHtmlChart.Handle
{
    class HandleOrder
    {
        private BaseBox m_BaseBox;
        private FormSimpEdit m_ViewFrom;
        private DesignSourceMeta m_Source;

        private DesignOpera m_DesignOpera;
        private DesignInfoMeta m_DesignInfo;

        public HandleOrder(ModuData.ConnectManag Connect, DesignInfoMeta Info)
        {
            m_DesignOpera = new DesignOpera(Connect);
            m_DesignInfo = Info;
        }
        public void Init(BaseBox Box, FormSimpEdit View, DesignSourceMeta Source)
        {
            m_BaseBox = Box;
            m_ViewFrom = View;
            m_Source = Source;
        }
        public void AddView(ViewBind View)
        {
            // The order options come from the static map; the view, group and sum fields start
            // empty and are filled by the change handlers below.
            View.AddField(new FieldComboBox("单据", "OrderKay", DesignOpera.GetOrderMap(), OnOrderChanged));
            View.AddField(new FieldComboBox("视图", "OrderView", new smap(), OnViewChanged));
            View.AddField(new FieldButtonEdit("参数设置", "OrderParam", new ListParamView(OnParamListCreate)));
            View.AddField(new FieldButtonEdit("查询绑定", "OrderWhere", new ListParamView(OnWhereListCreate)));
            View.AddField(new FieldComboChecked("汇总字段", "OrderGroup", new smap()));
            View.AddField(new FieldComboChecked("求和字段", "OrderSum", new smap()));
        }
        private void OnOrderChanged(FieldEvent e, string Value)
        {
            var item = m_DesignOpera.GetOrderHandle(Value);
            if (item == null) return;

            e.Bind.SetFieldData("OrderView", item.GetView());
        }
        private void OnViewChanged(FieldEvent e, string Value)
        {
            var kay = e.Bind.GetFieldValue("OrderKay");
            var handle = m_DesignOpera.GetOrderHandle(kay);
            if (handle == null) return;

            // The view combo yields its key as text, which ToInt turns into the DesignOrderView
            // value used to pick the group and sum fields.
            var view = (DesignOrderView)Value.ToInt();

            e.Bind.SetFieldData("OrderGroup", handle.GetGroupField(view));

            e.Bind.SetFieldData("OrderSum", handle.GetSumField(view));
        }

        private void OnParamListCreate(VListViewData ListView)
        {
            var kay = m_ViewFrom.GetFieldValue("OrderKay");
            var handle = m_DesignOpera.GetOrderHandle(kay);
            if (handle == null) return;

            var view = (DesignOrderView)m_ViewFrom.GetFieldValue("OrderView").ToInt();

            var list = handle.GetParamField(view);

            ListView.InstColumn(list.Tosmap(s => s.Kay, s => s.Name));

            foreach (var item in list.each())
            {
                // Checked-combo parameters take their option list from the field's Display; every
                // other parameter is plain free-text editing.
                if (item.Type == AnalyOrderBase.FieldType.ComboChecked)
                {
                    ListView.Edit.SetCheckedComboBox(item.Kay, item.Display);
                }
                else
                {
                    ListView.Edit.SetEdit(item.Kay);
                }
            }

        }
        private void OnWhereListCreate(VListViewData ListView)
        {
            var kay = m_ViewFrom.GetFieldValue("OrderKay");
            var handle = m_DesignOpera.GetOrderHandle(kay);
            if (handle == null) return;

            var view = (DesignOrderView)m_ViewFrom.GetFieldValue("OrderView").ToInt();

            var list = handle.GetWhereField(view);

            ListView.InstColumn(list);

            // The empty key lets a where column be left unbound; each other choice is a field of
            // the design's own where list, keyed by Field and shown by Name.
            smap map = new smap() { { "", "忽略" } };
            map.Add(m_DesignInfo.WhereList.Tosmap(s => s.Field, s => s.Name));

            foreach (var item in list.each())
            {
                ListView.Edit.SetComboBox(item.Key, map);
            }
        }
    }
}
