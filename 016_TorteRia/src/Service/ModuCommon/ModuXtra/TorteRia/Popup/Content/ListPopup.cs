/*
 * Table-style popup. Column maps field keys to header titles, and Data supplies the rows.
 * NewColumn builds both the header and each row's cells by walking Column's keys in order, so
 * cells line up with headers. Each row's ID comes from the Primary field. Clicking an item passes
 * its slot to the callback and hides the popup, which is sized at 170 per column and 600 high.
 */
using System.Windows.Forms;
using System.Drawing;
using ModuBase;
using DevExpress.Utils.Html;

namespace TorteRia
{
    /// <summary>
    /// 列表弹出
    /// </summary>
    class ListPopup : PopupBase
    {
        public delegate void ClickCallEvent(string Key);
        /// <summary>
        /// Horizontal alignment for each cell, read by the template.
        /// </summary>
        public enum AlignType { Left, Center, Right }
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        /// <summary>
        /// 列表弹出构造函数
        /// </summary>
        public ListPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;
            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.SetTemplate(GetType().Assembly, "Popup.ListPopup");
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Item", OnItemClick);
        }
        /// <summary>
        /// 实体类
        /// </summary>
        public class EntityMeta : BaseMeta
        {
            public BaseMetaList<ColumnMeta> Head { get; set; }
            public BaseMetaList<RowMeta> Row { get; set; }
        }
        /// <summary>
        /// 行类
        /// </summary>
        public class RowMeta : BaseMeta
        {
            public string ID { get; set; }
            public BaseMetaList<ColumnMeta> Column { get; set; }
        }
        /// <summary>
        /// 列类
        /// </summary>
        public class ColumnMeta : BaseMeta
        {
            public AlignType Align { get; set; }
            public string Value { get; set; }
        }
        /// <summary>
        /// 新建列
        /// </summary>
        private BaseMetaList<ColumnMeta> NewColumn(vstring Kay, smap Info)
        {
            BaseMetaList<ColumnMeta> Column = new BaseMetaList<ColumnMeta>();
            foreach (var item in Kay.each())
            {
                ColumnMeta Meta = new ColumnMeta
                {
                     Value = Info[item],  Align = AlignType.Center,
                };
                Column.Add(Meta);
            }
            // Guards the left-align step when there are no keys.
            if (Column.size() > 0)
                Column.GetTop().Align = AlignType.Left;
            return Column;
        }
        /// <summary>
        /// 新建实体数据
        /// </summary>
        private EntityMeta NewEntity(string Primary, smap Column, vmap Data)
        {
            EntityMeta Entity = new EntityMeta();
            // One key list serves the header and every row, which keeps the columns in the same
            // order.
            vstring Kay = Column.GetKay();
            //创建列头
            Entity.Head = NewColumn(Kay, Column); 
            //创建行内容
            Entity.Row = new BaseMetaList<RowMeta>();
            foreach (var item in Data.each())
            {
                RowMeta Row = new RowMeta();
                // The row's ID comes from the Primary field, which need not be one of the
                // displayed columns.
                Row.ID = item[Primary];
                Row.Column = NewColumn(Kay, item);
                Entity.Row.Add(Row);
            }
            return Entity;
        }
        /// <summary>
        /// 项按钮点击
        /// </summary>
        private void OnItemClick(string ID, HtmlEventArgs Event)
        {
            m_ClickCall(Event.Slot);
            m_ViewFrom.HideView();
        }
        /// <summary>
        /// 显示列表弹出
        /// </summary> 
        public void ShowPopup(string Primary, smap Column, vmap Data, HtmlEventArgs Event)
        {
            m_ViewFrom.GetHtmlPopup().BindData(NewEntity(Primary, Column, Data));
            // Width is 170 per column, so 3 columns give 510. Height is fixed at 600, and the same
            // value is passed for placement.
            m_ViewFrom.ShowPopup(m_Owner, GetPopupPoint(Event, 600), new Size(Column.size() * 170, 600));
        }
    }
}
