/*
 * Connects a DevExpress HtmlContentControl to the HtmlSourceBase contract by passing data source
 * reads, writes and refreshes straight to the control's DataContext. Callers can also register
 * callbacks that supply custom field values, either for one column or as an "AllEvent" fallback.
 */
using DevExpress.XtraEditors;
using ModuBase;

namespace TorteRia.Extend
{

    /// <summary>
    /// Html数据源
    /// </summary>
    public class HtmlViewSource : HtmlSourceBase
    {
        //第一个参数是列名
        public delegate object DelegateCustomField(string    Column);

        //显示控件
        private HtmlContentControl  m_HtmlView;
        
        //字段显示
        private map<string, DelegateCustomField>  m_CustomField=new map<string, DelegateCustomField>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="View"></param>
        public HtmlViewSource(HtmlContentControl View)
        {
            m_HtmlView = View;
        }

        public void AddCustomField(string Kay,DelegateCustomField Call)
        {
            m_CustomField.Add(Kay, Call);
            // Removing the handler before adding it keeps it attached once, however many callbacks
            // are registered, so OnCustomFieldValue runs once per field request.
            m_HtmlView.CustomFieldValue   -= OnCustomFieldValue;
            m_HtmlView.CustomFieldValue   += OnCustomFieldValue;
        }

        public void AddCustomField(DelegateCustomField Call)
        {
            m_CustomField.Add("AllEvent", Call);
            m_HtmlView.CustomFieldValue -= OnCustomFieldValue;
            m_HtmlView.CustomFieldValue += OnCustomFieldValue;
        }

        private void OnCustomFieldValue(object sender, HtmlContentCustomFieldValueEventArgs e)
        {
            if (sys.IsNullOrEmpty(e.PropertyName)) return;

            // The exact property name wins over the fallback. For example, with only a fallback
            // registered, field "Price" reaches it with "Price" as its argument.
            var h= m_CustomField.Get(e.PropertyName, null);
            if (h == null)
            {
                h = m_CustomField.Get("AllEvent", null);
            }
            if (h == null) return;

            var s= h(e.PropertyName);
            // A null result leaves e.Value as the control already had it.
            if (s == null) return;
            e.Value = s;
        }

        //获取Html数据源
        protected override object GetDataSource()
        {
            return m_HtmlView.DataContext;
        }

        //设置Html数据源
        protected override void SetDataSource(object Data)
        {
            m_HtmlView.DataContext = Data;
        }

        //刷新数据
        protected override void RefreshDataSource()
        {
            m_HtmlView.RefreshDataContext();
        }
    }
}
