/*
 * Lists the key and value pairs of an smap as clickable items in an HTML popup and hands the
 * clicked item's slot to the callback. ShowPopup turns the map into an EntityMeta through
 * NewEntity, binds it and opens the popup under the owner. The popup is then hidden after each
 * pick.
 */
using ModuBase;
using TorteRia;
using System.Drawing;
using System.Windows.Forms;

namespace NorleZo
{
    /// <summary>
    /// 下拉弹窗
    /// </summary>
    class ComboPopup
    {
        public delegate void ClickCallEvent(string Key);
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        public ComboPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;
            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Item", OnItemClick);
        }

        private class ItemMeta : BaseMeta
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }
        private class EntityMeta : BaseMeta
        {
            public BaseMetaList<ItemMeta> ItemList { get; set; }
        }

        /// <summary>
        /// Copies each pair in the order each() yields them into an ItemMeta, so the template lists
        /// items in that order; an empty map gives an empty list.
        /// </summary>
        private EntityMeta NewEntity(smap Data)
        {
            EntityMeta tEntity = new EntityMeta();
            tEntity.ItemList = new BaseMetaList<ItemMeta>();
            foreach (var tItem in Data.each())
            {
                tEntity.ItemList.Add(new ItemMeta { Key = tItem.Key, Value = tItem.Value });
            }
            return tEntity;
        }

        private void OnItemClick(string ID, HtmlEventArgs Event)
        {
            // Event.Slot is handed over as the chosen key, and the callback runs before the popup
            // hides.
            m_ClickCall.Invoke(Event.Slot);
            m_ViewFrom.HideView(true);
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        public void ShowPopup(smap Data, Point Location)
        {
            m_ViewFrom.GetHtmlPopup().BindData(NewEntity(Data));
            // Width is fixed at 100 and height is 40 per entry, so 5 entries give 200 and an empty
            // map gives a height of 0.
            m_ViewFrom.ShowPopup(m_Owner, Location, new Size(100, Data.size() * 40));
        }
    }
}
