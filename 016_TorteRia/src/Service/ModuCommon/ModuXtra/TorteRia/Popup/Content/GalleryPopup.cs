/*
 * Item gallery popup with category navigation, a pinyin initial-letter filter and page buttons.
 * ShowPopup stores the TreeSelectParam and builds the first entity. Navigation and letter clicks
 * change the active filters and rerun UpEntityData. That method filters Param.Data, reloads
 * m_DataPage and shows page 0. Page clicks only swap the visible items from the already filtered
 * m_DataPage. These handlers bind a CopyEntity copy of the changed entity, while expand and shrink
 * only flip IsNavMore and rebind the same instance. Clicking an item passes its slot to the
 * callback and hides the popup.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ModuBase;
using ModuData;
using DevExpress.Utils.Html;

namespace TorteRia
{
    /// <summary>
    /// 图库弹出
    /// </summary>
    class GalleryPopup : PopupBase
    {
        public delegate void ClickCallEvent(string Key);
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        private GalleryEntityMeta m_Entity;
        private TreeSelectParam m_Param;
        /// <summary>
        /// Holds the currently filtered rows. It is constructed with 20 and reloaded on every
        /// UpEntityData, and page clicks read from it.
        /// </summary>
        private MemoryPage m_DataPage = new MemoryPage(20);
        /// <summary>
        /// 图库弹出构造函数
        /// </summary>
        public GalleryPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;
            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.SetTemplate(GetType().Assembly, "Popup.GalleryPopup");
            HtmlPopupData data = m_ViewFrom.GetHtmlPopup();
            data.Event.AddClick("Nav", OnNavClick);
            data.Event.AddClick("Item", OnItemClick);
            data.Event.AddClick("Page", OnPageClick);
            data.Event.AddClick("Pinyin", OnPinyinClick);
            data.Event.AddClick("NavExpand", OnExpandClick);
            data.Event.AddClick("NavShrink", OnShrinkClick);
        }
        /// <summary>
        /// 新建实体数据
        /// </summary>
        private GalleryEntityMeta NewEntity()
        {
            GalleryEntityMeta Entity = new GalleryEntityMeta();
            // Fixed letter buttons. Only these letters can become the active pinyin filter.
            Entity.SetPinyinList("A,B,C,D,E,F,G,H,J,K,L,M,N,P,Q,R,S,T,W,X,Y,Z".separ());
            Entity.SetNavList(m_Param.CateData);
            //初始设置数据
            UpEntityData(Entity);
            return Entity;
        }
        /// <summary>
        /// 更新实体数据
        /// </summary>
        private void UpEntityData(GalleryEntityMeta Entity)
        {
            vmap Data = m_Param.Data;
            // An empty active category means no category filter.
            string CateNo = Entity.NavList.GetActive();
            if (CateNo != "")
            {
                Data = Data.Where(s => s[m_Param.CateKay] == CateNo);
            }
            // The active letter is lowercased and compared with the pinyin of the name's first
            // character. For example, "B" keeps rows whose first character maps to "b". Rows with
            // an empty name are dropped whenever a letter is active.
            string Pinyin = Entity.PinyinList.GetActive().ToLower();
            if (Pinyin != "")
            {
                Data = Data.Where(s => s[m_Param.Name].Length > 0 && PinYin.GetPinyin(s[m_Param.Name][0]) == Pinyin);
            }
            //分页页面 
            m_DataPage.SetData(Data);
            // Page buttons are rebuilt from the new total, and the items always restart at page 0
            // after refiltering.
            Entity.SetPageList(m_DataPage.GetPageSum());
            Entity.SetItemList(m_DataPage.GetPageData(0).Tosmap(m_Param.Kay, m_Param.Name));
            Entity.SetItemBadge(m_Param.Badge);
        }
        /// <summary>
        /// 显示图库弹出
        /// </summary>
        public void ShowPopup(TreeSelectParam Param, HtmlEventArgs Event)
        {
            m_Param = Param;
            // NewEntity reads m_Param, so the parameter must be stored first.
            m_Entity = NewEntity();
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
            // 560 is passed as the height to match the 650 by 560 popup size.
            m_ViewFrom.ShowPopup(m_Owner, GetPopupPoint(Event, 560), new Size(650, 560));
        }
        /// <summary>
        /// 键按钮点击
        /// </summary>
        private void OnItemClick(string ID, HtmlEventArgs Event)
        {
            m_ClickCall(Event.Slot);
            m_ViewFrom.HideView();
        }
        /// <summary>
        /// 导航按钮点击
        /// </summary>
        private void OnNavClick(string ID, HtmlEventArgs Event)
        {
            m_Entity.NavList.SetActive(Event.Slot);
            // Choosing a category clears the letter filter, so the new category starts unfiltered
            // by letter.
            m_Entity.PinyinList.SetActive("");
            UpEntityData(m_Entity);
            m_Entity = m_Entity.CopyEntity();
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }
        /// <summary>
        /// 拼音按钮点击
        /// </summary>
        private void OnPinyinClick(string ID, HtmlEventArgs Event)
        {
            // Clicking the letter that is already active switches the filter off, and any other
            // letter replaces it.
            if (m_Entity.PinyinList.GetActive() == Event.Slot)
            {
                m_Entity.PinyinList.SetActive("");
            }
            else
            {
                m_Entity.PinyinList.SetActive(Event.Slot);
            }
            UpEntityData(m_Entity);
            m_Entity = m_Entity.CopyEntity();
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }
        /// <summary>
        /// 页面按钮点击
        /// </summary>
        private void OnPageClick(string ID, HtmlEventArgs Event)
        {
            m_Entity.PageList.SetActive(Event.Slot);
            // The page number comes from the slot text. No refiltering happens, so the current
            // category and letter filters still apply.
            m_Entity.SetItemList(m_DataPage.NumPage(Event.Slot.ToInt()).Tosmap(m_Param.Kay, m_Param.Name));
            m_Entity = m_Entity.CopyEntity();
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }
        /// <summary>
        /// 导航展开按钮点击
        /// </summary>
        private void OnExpandClick(string ID, HtmlEventArgs Event)
        {
            m_Entity.IsNavMore = true;
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }
        /// <summary>
        /// 导航收缩按钮点击
        /// </summary>
        private void OnShrinkClick(string ID, HtmlEventArgs Event)
        {
            m_Entity.IsNavMore = false;
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }
    }
}
