using System.Reflection;
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 排版绑定基类：按 ViewBind 创建控件，按字段键读写数据
    public abstract class LayoutBind
    {
        public class ViewAssem
        {
            public string FullName;
            public Assembly Assem;
        }

        protected class FieldItem
        {
            public FieldBind Field;
            public Control Control;
        }

        private ViewAssem m_Assem = null;
        protected map<string, FieldItem> m_FieldList = new map<string, FieldItem>();

        protected abstract Control CreateView(ViewBind View);

        public void SetAssem(object View)
        {
            m_Assem = new ViewAssem() { FullName = View.GetType().FullName, Assem = View.GetType().Assembly };
        }

        public ViewAssem GetAssem()
        {
            return m_Assem;
        }

        public void Init(Control Panel, ViewBind View)
        {
            Control Layout = CreateView(View);
            Layout.Dock = DockStyle.Fill;
            Panel.Controls.Add(Layout);
        }

        // 创建字段控件并登记
        protected Control CreateControl(FieldBind Field)
        {
            Control Control = Field.CreateField(this);
            m_FieldList.Add(Field.Kay, new FieldItem() { Field = Field, Control = Control });
            return Control;
        }

        public Control GetFieldControl(string Kay)
        {
            return m_FieldList.find(Kay) ? m_FieldList[Kay].Control : null;
        }

        public string GetFieldValue(string Kay)
        {
            if (!m_FieldList.find(Kay)) return "";
            FieldItem Item = m_FieldList[Kay];
            return Item.Field.GetControlData(this, Item.Control)[Kay];
        }

        public void SetFieldValue(string Kay, string Value)
        {
            if (!m_FieldList.find(Kay)) return;
            FieldItem Item = m_FieldList[Kay];
            Item.Field.SetControlData(this, Item.Control, new smap(Kay, Value));
        }

        public void SetFieldData(string Kay, smap Data)
        {
            if (!m_FieldList.find(Kay)) return;
            FieldItem Item = m_FieldList[Kay];
            Item.Field.SetFieldData(this, Item.Control, Data);
        }

        public vmap GetFieldSource(string Kay)
        {
            if (!m_FieldList.find(Kay)) return null;
            FieldItem Item = m_FieldList[Kay];
            return Item.Field.GetControlSource(this, Item.Control);
        }

        public void SetFieldSource(string Kay, vmap Data)
        {
            if (!m_FieldList.find(Kay)) return;
            FieldItem Item = m_FieldList[Kay];
            Item.Field.SetControlSource(this, Item.Control, Data);
        }

        public void SetData(smap Data)
        {
            foreach (var Item in m_FieldList.each()) Item.Value.Field.SetControlData(this, Item.Value.Control, Data);
        }

        public smap GetData()
        {
            smap Result = new smap();
            foreach (var Item in m_FieldList.each())
            {
                if (!Item.Value.Field.NoData) Result.Add(Item.Value.Field.GetControlData(this, Item.Value.Control));
            }
            return Result;
        }

        public void Dispose()
        {
            foreach (var Item in m_FieldList.each()) Item.Value.Field.Dispose();
        }
    }
}
