/*
 * Popup for choosing one item from categorised rows, drawn by a single HTML template with category
 * ("Nav") and item ("Item") click areas. It has no search box. ShowPopup builds a
 * GalleryEntityMeta from a TreeSelectParam, binds it and opens the popup. A category click reloads
 * the items, and an item click hands the item key to the callback and hides the popup.
 * TreeSelectParam carries the category map, the rows, the column names to read and optional
 * badges.
 */
using ModuBase;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TorteRia
{
    class TreeSelectPopup : PopupBase
    {
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        private GalleryEntityMeta m_Entity;

        private TreeSelectParam m_Param;

        public delegate void ClickCallEvent(string Key);

        public TreeSelectPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;

            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.SetTemplate(GetType().Assembly, "Popup.TreeSelectPopup");
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Nav", OnNavClick);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Item", OnItemClick);
        }

        /// <summary>
        /// A null or empty CateNo returns all rows, and any other value keeps rows whose CateKay
        /// column equals it. The result maps the Kay column to the Name column.
        /// </summary>
        public smap GetData(TreeSelectParam Param, string CateNo)
        {
            if (sys.IsNullOrEmpty(CateNo))
            {
                return Param.Data.Tosmap(Param.Kay, Param.Name);
            }
            else
            {
                return Param.Data.Where(s => s[Param.CateKay] == CateNo)
                    .Tosmap(Param.Kay, Param.Name);
            }
        }

        /// <summary>
        /// With no categories all rows are listed. Otherwise the first category gives the starting
        /// items. Badges go on after SetItemList because they are matched against the new ItemList.
        /// </summary>
        private GalleryEntityMeta NewEntity(TreeSelectParam Param)
        {
            GalleryEntityMeta Entity = new GalleryEntityMeta();
            Entity.SetNavList(Param.CateData);

            if (Entity.NavList.size() == 0)
            {
                Entity.SetItemList(GetData(Param, ""));
            }
            else
            {
                GalleryEntityMeta.ItemMeta Nav = Entity.NavList.GetTop();
                Nav.IsActive = true;
                Entity.SetItemList(GetData(Param, Nav.Key));
            }

            Entity.SetItemBadge(Param.Badge);
            return Entity;
        }

        public void ShowPopup(TreeSelectParam Param, HtmlEventArgs Event)
        {
            m_Param = Param;
            m_Entity = NewEntity(Param);

            // The default size is 530 by 350, and more than 8 categories makes it 620 by 500.
            int Width = 530;
            int Height = 350;

            if (m_Entity.NavList.size() > 8)
            {
                Width = 620;
                Height = 500;
            }

            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
            m_ViewFrom.ShowPopup(m_Owner, GetPopupPoint(Event, Height), new Size(Width, Height));
        }

        /// <summary>
        /// Event.Slot is the clicked item's key. The callback runs before the popup hides.
        /// </summary>
        private void OnItemClick(string ID, HtmlEventArgs Event)
        {
            m_ClickCall(Event.Slot);
            m_ViewFrom.HideView(true);
        }

        /// <summary>
        /// Event.Slot is the clicked category's key. The rebuilt item list carries no badges, since
        /// SetItemBadge is not called here. The entity bound afterwards is a new instance from
        /// CopyEntity, though its lists are the same objects.
        /// </summary>
        private void OnNavClick(string ID, HtmlEventArgs Event)
        {
            m_Entity.NavList.SetActive(Event.Slot);
            m_Entity.SetItemList(GetData(m_Param, Event.Slot));
            m_Entity = m_Entity.CopyEntity();

            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }
    }

    public class TreeSelectParam
    {
        /// <summary>
        /// CategData maps category keys to display text. Data holds the rows, and CateKay, Kay and
        /// Name name the row columns read for category, key and display text.
        /// </summary>
        public smap CateData;
        public vmap Data;
        public String CateKay = "Cate";
        public String Kay = "Kay";
        public String Name = "Name";
        /// <summary>
        /// An optional map from item key to badge text. A null value leaves every item without a
        /// badge.
        /// </summary>
        public smap Badge = null;

        public TreeSelectParam()
        {

        }

        /// <summary>
        /// Copies the category map, the rows and the column names from the tree data. Badge stays
        /// null.
        /// </summary>
        public TreeSelectParam(ModuControl.BaseTreeData BaseTree)
        {
            CateKay = BaseTree.CateKay;
            CateData = BaseTree.CateData;
            Data = BaseTree.Data;
            Kay = BaseTree.Kay;
            Name = BaseTree.Name;
        }
    }
}
