/*
 * Option popup that lists the pairs of an smap as items with an optional tip line and passes the
 * clicked item's slot to the caller's callback. A value holding a newline is split into a title
 * and a tip. The popup is always 560 by 350.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ModuBase;
using DevExpress.Utils.Html;

namespace TorteRia
{
    /// <summary>
    /// 选项弹出
    /// </summary>
    class SelectPopup : PopupBase
    {
        public delegate void ClickCallEvent(string Key);
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        /// <summary>
        /// 选项弹出构造函数
        /// </summary>
        public SelectPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;
            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.SetTemplate(GetType().Assembly, "Popup.SelectPopup");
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
                // Values that are null, empty or have no '\n' are used whole, and Tip stays unset.
                if (sys.IsNullOrEmpty(item.Value) || item.Value.IndexOf('\n') < 0)
                    Entity.ItemList.Add(new ItemMeta { Key = item.Key, Value = item.Value });
                else
                {
                    // For example, "Cash\nPaid at counter" gives Value "Cash" and Tip "Paid at
                    // counter". Any pieces after the second are not used.
                    vstring Info = sys.separ(item.Value, '\n');
                    Entity.ItemList.Add(new ItemMeta { Key = item.Key, Value = Info[0] , Tip = Info[1] });
                }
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
        /// 项类
        /// </summary>
        class ItemMeta : BaseMeta
        {
            public string Key { get; set; }
            public string Value { get; set; }
            public string Tip { get; set; }
        }
        /// <summary>
        /// 组合类
        /// </summary>
        class EntityMeta : BaseMeta
        {
            public BaseMetaList<ItemMeta> ItemList { get; set; }
        }
        /// <summary>
        /// 显示选项弹出
        /// </summary>
        public void ShowPopup(smap Data, HtmlEventArgs Event)
        {
            m_ViewFrom.GetHtmlPopup().BindData(NewEntity(Data));
            // Fixed size. 350 is passed as the height so a popup placed above the anchor clears
            // it.
            m_ViewFrom.ShowPopup(m_Owner, GetPopupPoint(Event, 350), new Size(560, 350));
        }
    }
}
