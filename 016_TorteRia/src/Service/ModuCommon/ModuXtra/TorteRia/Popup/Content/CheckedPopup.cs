/*
 * Shows a touch popup that lists key/value pairs as toggleable items and passes the checked keys
 * to a callback. ShowPopup wraps the map in an EntityMeta and binds it. Item clicks toggle the
 * matching items and rebind. Confirm sends the checked keys joined with commas, then hides the
 * popup. Cancel hides it without calling back.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ModuBase;
using DevExpress.Utils.Html;

namespace TorteRia
{
    /// <summary>
    /// 多选弹出
    /// </summary>
    class CheckedPopup : PopupBase
    {
        /// <summary>
        /// Receives the comma-joined keys of the checked items.
        /// </summary>
        public delegate void ClickCallEvent(string Value);
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        /// <summary>
        /// 多选弹出构造函数
        /// </summary>
        public CheckedPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;
            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.SetTemplate(GetType().Assembly, "Popup.CheckedPopup");
            // The handlers are bound by the element names "Item", "Confirm" and "Cancle", which
            // must match the names in the loaded template.
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Item", OnItemClick);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Confirm", OnConfirm);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Cancle", OnCancle);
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
                // Every item starts unchecked, because IsCheck defaults to false.
                Entity.ItemList.Add(new ItemMeta { Key = item.Key, Value = item.Value });
            }
            return Entity;
        }
        /// <summary>
        /// 项按钮点击
        /// </summary>
        private void OnItemClick(string ID, HtmlEventArgs Event)
        {
            EntityMeta Entity = Event.Meta as EntityMeta;
            // Event.Slot carries the clicked item's key, so items with duplicate keys toggle
            // together. CopyEntity shares the same list, so the toggles persist across rebinds.
            Entity.ItemList.Where(s => s.Key == Event.Slot).ForEach(s => s.IsCheck = !s.IsCheck);
            m_ViewFrom.BindData(Entity.CopyEntity());
        }
        /// <summary>
        /// 确定按钮点击
        /// </summary>
        private void OnConfirm(string ID, HtmlEventArgs Event)
        {
            EntityMeta Entity = Event.Meta as EntityMeta;
            // For items A, B and C with A and C checked, the callback gets "A,C". With nothing
            // checked, it gets an empty string.
            m_ClickCall(string.Join(",", Entity.ItemList.Where(s => s.IsCheck).Select(s => s.Key)));
            m_ViewFrom.HideView(true);
        }
        /// <summary>
        /// 取消按钮点击
        /// </summary>
        private void OnCancle(string ID, HtmlEventArgs Event)
        {
            m_ViewFrom.HideView(false);
        }
        /// <summary>
        /// 组合类
        /// </summary>
        class EntityMeta : BaseMeta
        {
            public BaseMetaList<ItemMeta> ItemList { get; set; }
            /// <summary>
            /// 复制实体对象
            /// </summary>
            public EntityMeta CopyEntity()
            {
                EntityMeta Entity = new EntityMeta();
                // The list reference is shared, not cloned.
                Entity.ItemList = this.ItemList;
                return Entity;
            }
        }
        /// <summary>
        /// 项类
        /// </summary>
        class ItemMeta : BaseMeta
        {
            public string Key { get; set; }
            public string Value { get; set; }
            public bool IsCheck { get; set; }
        }
        /// <summary>
        /// 显示多选弹出
        /// </summary>
        public void ShowPopup(smap Data, HtmlEventArgs Event)
        {
            m_ViewFrom.GetHtmlPopup().BindData(NewEntity(Data));
            // The 350 passed to GetPopupPoint matches the popup height of 530x350.
            m_ViewFrom.ShowPopup(m_Owner, GetPopupPoint(Event, 350), new Size(530, 350));
        }
    }
}
