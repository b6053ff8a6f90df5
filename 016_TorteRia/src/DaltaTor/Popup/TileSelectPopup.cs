/*
 * Shows a popup for choosing one item from TreeSelectParam data. On the left it has a search box
 * above a category list, and on the right a tile grid of items. ShowPopup builds the
 * GalleryEntityMeta, binds both lists, sizes the popup and opens it. Clicking a category reloads
 * the tiles with that category's rows, typing in the search box replaces them with matching rows
 * from all categories, and clicking a tile reports its key and hides the popup. The handlers use
 * m_Param and m_Entity, so they depend on ShowPopup having run first.
 */
using ModuBase;
using ModuClientView;
using ModuViewBind;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Windows.Forms;

namespace TorteRia
{
    class TileSelectPopup : PopupBase
    {
        private TouchHtmlBox m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        private GalleryEntityMeta m_Entity;

        private TreeSelectParam m_Param;

        public delegate void ClickCallEvent(string Key);

        public TileSelectPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;
            m_ViewFrom = new TouchHtmlBox(this);
            m_ViewFrom.SetPaneView(GetViewBind());
        }

        /// <summary>
        /// The left ViewBind stacks a 60-high search view over a nav list that fills the remaining
        /// height. The right ViewBind holds only the item tile. Both are joined into a single group
        /// whose style string sets the two column widths.
        /// </summary>
        private ViewBind GetViewBind()
        {
            ViewBind HtmlBind = new ViewBind();
            {
                ViewBind ViewBindL = new ViewBind();
                ViewBindL.AddField(new ViewStyle(60) { Margin = 0}, new FieldHtmlView("SearchView", OnSearchViewCreate));
                ViewBindL.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlList("NavList", OnNavListCreate));

                ViewBind ViewBindR = new ViewBind();
                ViewBindR.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlTile("ItemTile", OnItemTileCreate));

                HtmlBind.AddGroupField(new ViewStyle("140,100%") { FillHeight = true, Margin = 0 }, ViewBindL, ViewBindR);
            }

            return HtmlBind;
        }

        private void OnSearchViewCreate(string kay, HtmlViewData HtmlView)
        {
            // The "Filter" edit raises OnFilterChanged on every change, so the tiles refresh as
            // the user types.
            HtmlView.Control.SetEdit("Filter", new HtmlEditStyle() { OnChanged = OnFilterChanged });
            HtmlView.SetTemplate(GetType().Assembly, "Popup.TileSelectPopup.SearchView");
        }

        private void OnNavListCreate(string kay, HtmlListData HtmlList)
        {
            HtmlList.Option.SetEmptyColor("#f5f5f5");
            HtmlList.SetCallItemClick(OnNavClick);
            HtmlList.SetTemplate(GetType().Assembly, "Popup.TileSelectPopup.NavList");
        }

        private void OnItemTileCreate(string kay, HtmlTileData HtmlTile)
        {
            HtmlTile.SetTableLayout(130, 54);
            HtmlTile.Option.SetItemBorderVisibility(false);
            HtmlTile.Option.SetTileMargin(8, 8, 8, 8);
            HtmlTile.SetCallItemClick(OnItemClick);
            HtmlTile.SetTemplate(GetType().Assembly, "Popup.TileSelectPopup.ItemTile");
        }

        /// <summary>
        /// Clearing the box brings back the active category's items; GetActive returns "" when no
        /// category exists, which makes GetData return every row. Any other text searches all rows
        /// whatever the active category. Only the tile grid is rebound, so the nav selection stays
        /// as it was.
        /// </summary>
        private void OnFilterChanged(string Kay, string Value)
        {
            if (Value == "")
            {
                string CateNo = m_Entity.NavList.GetActive();
                m_Entity.SetItemList(GetData(m_Param, CateNo));
            }
            else
            {
                m_Entity.SetItemList(FilterData(m_Param, Value));
            }

            m_ViewFrom.GetHtmlTile("ItemTile").BindData(m_Entity.ItemList);
        }

        /// <summary>
        /// A null or empty CateNo returns all rows. Otherwise only rows whose CateKay column equals
        /// CateNo are kept. The result maps each row's Kay column to its Name column.
        /// </summary>
        private smap GetData(TreeSelectParam Param, string CateNo)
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
        /// A row matches when Value occurs anywhere in its key or its name, so "12" matches a key
        /// "A120" as well as a name holding "12". The test is case-sensitive.
        /// </summary>
        private smap FilterData(TreeSelectParam Param, string Value)
        {
            smap Result = new smap();

            foreach (smap Row in Param.Data.each())
            {
                if (Row[Param.Kay].IndexOf(Value) >= 0 || Row[Param.Name].IndexOf(Value) >= 0)
                {
                    Result.Add(Row[Param.Kay], Row[Param.Name]);
                }
            }

            return Result;
        }

        /// <summary>
        /// With no categories every row is shown. Otherwise the first category, already activated
        /// by SetNavList, gives the starting items. Badges are applied last because SetItemBadge
        /// walks the ItemList just built.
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

            // The default size is 530 by 350. More than 8 categories makes it 700 by 500, and the
            // height is also passed to GetPopupPoint to place the popup.
            int Width = 530;
            int Height = 350;

            if (m_Entity.NavList.size() > 8)
            {
                Width = 700;
                Height = 500;
            }

            m_ViewFrom.GetHtmlList("NavList").BindData(m_Entity.NavList);
            m_ViewFrom.GetHtmlTile("ItemTile").BindData(m_Entity.ItemList);
            m_ViewFrom.ShowPopup(m_Owner, GetPopupPoint(Event, Height), new Size(Width, Height));
        }

        /// <summary>
        /// Info["Key"] is the clicked category's key. It is marked active first, so a later cleared
        /// filter returns to this category. Then the tiles are rebuilt for it.
        /// </summary>
        private void OnNavClick(smap Info)
        {
            m_Entity.NavList.SetActive(Info["Key"]);
            m_Entity.SetItemList(GetData(m_Param, Info["Key"]));
            m_ViewFrom.GetHtmlTile("ItemTile").BindData(m_Entity.ItemList);
        }

        /// <summary>
        /// The caller receives the key before the popup hides.
        /// </summary>
        private void OnItemClick(smap Info)
        {
            m_ClickCall(Info["Key"]);
            m_ViewFrom.HideView(true);
        }
    }
}
