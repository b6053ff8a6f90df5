/*
 * Drop-down popup that lists the key/value pairs of an smap and passes the clicked item's slot to
 * the caller's callback. ShowPopup converts the map into item metadata for the "Popup.ComboPopup"
 * template. It sizes the popup at 40 per item in height and widens it to fit the longest value.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ModuBase;
using DevExpress.Utils.Html;

namespace TorteRia
{
    /// <summary>
    /// 组合下拉弹出
    /// </summary>
    class ComboPopup : PopupBase
    {
        public delegate void ClickCallEvent(string Key);
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        /// <summary>
        /// 组合下拉弹出构造函数
        /// </summary>
        public ComboPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;
            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.SetTemplate(GetType().Assembly, "Popup.ComboPopup");
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Item", OnItemClick);
        }
        /// <summary>
        /// 新建实体数据
        /// </summary>
        private EntityMeta NewEntity(smap Data)
        {
            EntityMeta Entity = new EntityMeta();
            Entity.ItemList = new BaseMetaList<ItemMeta>();
            foreach (var item in Data.each())
            {
                // Each pair becomes one item, in the order Data.each() yields them.
                Entity.ItemList.Add(new ItemMeta { Key = item.Key, Value = item.Value });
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
        /// 获取弹出宽度
        /// </summary>
        private int GetPopupWidth(smap Data, int Width)
        {
            // Width is 15 per character of the longest value plus 30, but never less than the
            // anchor width. For example, a longest value of 6 characters gives 120, so an anchor
            // 150 wide keeps 150. Data needs at least one value for Max to have anything to
            // measure.
            int Len = Data.GetValue().Max(s => s.Length) * 15 + 30;
            return Len > Width ? Len : Width;
        }
        /// <summary>
        /// 组合类
        /// </summary>
        class EntityMeta : BaseMeta
        {
            public BaseMetaList<ItemMeta> ItemList { get; set; }
        }
        /// <summary>
        /// 项类
        /// </summary>
        class ItemMeta : BaseMeta
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }
        /// <summary>
        /// 显示组合弹出
        /// </summary>
        public void ShowPopup(smap Data, HtmlEventArgs Event)
        {
            // Height grows by 40 per entry, so 5 entries give 200. The same height is used to
            // place the popup above the anchor when needed.
            int Height = Data.size() * 40;
            m_ViewFrom.GetHtmlPopup().BindData(NewEntity(Data));
            m_ViewFrom.ShowPopup(m_Owner, GetPopupPoint(Event, Height), new Size(GetPopupWidth(Data, Event.Width), Height));
        }
    }
}
