/*
 * Dialog for picking a shop. The list can be narrowed by area or by search text. InitControl loads
 * the shop and area data first and then binds three views: a search field, an area list and a shop
 * list. Both an area click and a filter change replace m_ShopEntity.ShopList and refresh the shop
 * view. Filtering always starts again from the full m_ShopList. Clicking a shop stores its slot
 * value and hides the dialog, after which the caller reads GetSelect.
 */
using ModuBase;
using ModuHandleBase;
using ModuViewBind;
using TorteRia;
using System;
using System.Linq;
using System.Windows.Forms;

namespace DalsaRio
{
    /// <summary>
    /// 门店选择框
    /// </summary>
    public class ShopSelectBox : BaseHtmlView
    {
        /// <summary>
        /// 视图窗体
        /// </summary>
        private TouchHtmlBox m_ViewFrom = null;
        /// <summary>
        /// 门店操作
        /// </summary>
        private ShopOpera m_ShopOpera = null;
        /// <summary>
        /// 门店区域列表
        /// </summary>
        private ShopAreaList m_ShopArea = null;
        /// <summary>
        /// 门店信息表
        /// </summary>
        private ShopList m_ShopList = null;
        /// <summary>
        /// 门店实体数据
        /// </summary>
        private ShopEntityMeta m_ShopEntity = null;
        /// <summary>
        /// 门店数据表
        /// </summary>
        private vstring m_ShopData = null;
        /// <summary>
        /// 选择事件
        /// </summary>
        private string m_Select = "";

        /// <summary>
        /// 门店选择框
        /// </summary>
        public ShopSelectBox()
        {

        }

        /// <summary>
        /// 门店选择框
        /// </summary>
        /// <param name="ShopData">门店数据</param>
        public ShopSelectBox(vstring ShopData)
        {
            // An optional set of shop numbers that restricts which shops the dialog can offer.
            m_ShopData = ShopData;
        }
        /// <summary>
        /// 获取选择
        /// </summary>
        public string GetSelect()
        {
            // Stays empty until a shop item is clicked.
            return m_Select;
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlBox(this, "门店查找");
            m_ViewFrom.SetStyle(HtmlDialogStyle.Style3);
            // InitData runs before InitBind so that m_ShopArea and m_ShopEntity exist when the
            // create callbacks bind them.
            InitData();
            InitBind();
            SetFromSize(660, 540);
            AddViewFrom(m_ViewFrom);
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            m_ShopList = m_ShopOpera.GetShopList();
            // A null ShopData means every shop returned by ShopOpera is kept.
            if (!ReferenceEquals(m_ShopData, null))
            {
                m_ShopList = m_ShopList.FilterKay(s => s.ShopNo, m_ShopData);
            }
            // Keeps only the areas that hold at least one remaining shop. If the shops lie in
            // areas A and C, only A and C are listed, even when area B exists.
            m_ShopArea = m_ShopOpera.AreaInfo.GetList().FilterKay(s => { return s.AreaNo; }, m_ShopList.Distinct(s => { return s.AreaNo; }));
            
            m_ShopEntity = new ShopEntityMeta();
            // With no areas, ShopList is never assigned here, so the shop view binds an entity
            // without a list.
            if (m_ShopArea.size() > 0)
            {
                string AreaNo = m_ShopArea.GetTop().AreaNo;
                // The dialog opens showing the shops of the first listed area.
                m_ShopEntity.ShopList = new ShopEntityMeta.ShopItemList(m_ShopList.Where(s => s.AreaNo == AreaNo));
            }
        }
        /// <summary>
        /// 初始化绑定
        /// </summary>
        private void InitBind()
        {
            ViewBind SearchBind = new ViewBind();
            SearchBind.AddField(new ViewStyle(60) { Margin = 0 }, new FieldHtmlView("SearchView", OnSearchCreate));

            ViewBind AreaBind = new ViewBind("", "ViewArea");
            AreaBind.AddField(new FieldHtmlList("AreaList", OnAreaListCreate));
            
            ViewBind ShopBind = new ViewBind("", "ViewShop");
            ShopBind.AddField(new FieldHtmlView("ShopList", OnShopListCreate));

            // Places the area and shop bindings together as a grouped field under the search row,
            // with FillHeight set.
            SearchBind.AddGroupField(new ViewStyle("160,100%") { FillHeight = true, Margin = 0 }, AreaBind, ShopBind);
            m_ViewFrom.SetPaneView(SearchBind);
        }
        /// <summary>
        /// 查找创建事件
        /// </summary>
        /// <param name="kay">绑定键值</param>
        /// <param name="HtmlView">视图数据</param>
        private void OnSearchCreate(string kay, HtmlViewData HtmlView)
        {
            // Every change to the Filter text calls OnFilterChanged, not only a confirmed entry.
            HtmlView.Control.SetEdit("Filter", new HtmlEditStyle() { OnChanged = OnFilterChanged });
        }
        /// <summary>
        /// 区域列表创建事件
        /// </summary>
        /// <param name="kay">绑定键值</param>
        /// <param name="HtmlList">列表数据</param>
        private void OnAreaListCreate(string kay, HtmlListData HtmlList)
        {
            HtmlList.Option.SetEmptyColor("#eeeeee");
            HtmlList.SetCallItemClick(OnAreaClick);
            HtmlList.BindData(m_ShopArea);
        }
        /// <summary>
        /// 门店列表创建事件
        /// </summary>
        /// <param name="kay">绑定键值</param>
        /// <param name="HtmlView">视图数据</param>
        private void OnShopListCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("ShopItem", OnShopClick);
            HtmlView.BindData(m_ShopEntity);
        }
        /// <summary>
        /// 查找值改变事件
        /// </summary>
        /// <param name="Kay">绑定键值</param>
        /// <param name="Value">改变数值</param>
        private void OnFilterChanged(string Kay, string Value)
        {
            // The search covers all of m_ShopList, not just the selected area. It is a substring
            // match on name or number, so "12" matches shop number "A120". An empty Value matches
            // every shop, because IndexOf("") returns 0.
            m_ShopEntity.ShopList = new ShopEntityMeta.ShopItemList(m_ShopList.Where(s => s.ShopName.IndexOf(Value) >= 0 || s.ShopNo.IndexOf(Value) >= 0));
            m_ViewFrom.GetHtmlView("ShopList").RefreshData();
        }
        /// <summary>
        /// 区域项目点击事件
        /// </summary>
        /// <param name="Info">区域项目</param>
        private void OnAreaClick(smap Info)
        {
            string AreaNo = Info["AreaNo"];
            m_ShopEntity.ShopList = new ShopEntityMeta.ShopItemList(m_ShopList.Where(s => s.AreaNo == AreaNo));
            m_ViewFrom.GetHtmlView("ShopList").RefreshData();
            // The search text is cleared after an area pick, so the box no longer shows a filter
            // that the area list has replaced.
            m_ViewFrom.GetHtmlView("SearchView").SetFieldValue("Filter", "");
        }
        /// <summary>
        /// 门店选择事件
        /// </summary>
        /// <param name="ID">控件ID</param>
        /// <param name="Event">事件参数</param>
        private void OnShopClick(string ID, HtmlEventArgs Event)
        {
            // The clicked item's slot becomes the selection, and HideView(true) closes the dialog.
            m_Select = Event.Slot;
            HideView(true);
        }
    }
}
