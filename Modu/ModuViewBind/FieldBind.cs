/*
 * Base class for form fields. LayoutBind.CreateControl calls CreateField to build each control,
 * then moves values through SetControlData and GetControlData as key-value maps, and table rows
 * through SetControlSource and GetControlSource. The defaults do nothing or return empty maps.
 * Subclasses call OnChanged when their control changes; it runs the optional callback with the
 * field key and then makes the owning layout recompute its limit-based visibility.
 */
using System;
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 绑定字段基类：创建控件并读写其数据
    public abstract class FieldBind
    {
        public string Name = "";     //标题
        public string Kay = "";      //字段键
        /// <summary>
        /// When true, LayoutBind.GetData skips this field, but SetData still passes it the data.
        /// </summary>
        public bool NoData = false;  //不参与 GetData
        public FieldStyle Style = null;  //列宽

        protected Action<FieldEvent, string> m_Changed = null;  //值变更回调

        private vector<IDisposable> m_Dispose = new vector<IDisposable>();

        public abstract Control CreateField(LayoutBind Bind);

        public virtual void SetControlData(LayoutBind Bind, Control control, smap data)
        {
        }

        public virtual smap GetControlData(LayoutBind Bind, Control control)
        {
            return new smap();
        }

        // 设置字段的附加数据，默认同 SetControlData
        public virtual void SetFieldData(LayoutBind Bind, Control control, smap data)
        {
            SetControlData(Bind, control, data);
        }

        public virtual void SetControlSource(LayoutBind Bind, Control control, vmap data)
        {
        }

        public virtual vmap GetControlSource(LayoutBind Bind, Control control)
        {
            return new vmap();
        }

        // 值变更（用户或代码）：回调，再重算限制显示
        protected void OnChanged(LayoutBind Bind, string Value)
        {
            if (m_Changed != null) m_Changed(new FieldEvent(Bind, Kay), Value);
            Bind.UpLimitShow();
        }

        protected void AddDispose(IDisposable Item)
        {
            m_Dispose.Add(Item);
        }

        public void Dispose()
        {
            // The list is cleared after disposing, so calling Dispose again does nothing.
            foreach (IDisposable Item in m_Dispose.each()) Item.Dispose();
            m_Dispose.Clear();
        }
    }
}
