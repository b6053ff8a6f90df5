/*
 * Order tag dialog. It loads the shop's tag groups and marks as active the items named in the
 * comma-separated value it received. Clicks change which items are active, following each group's
 * type. On confirm, the Values of all active items across every group are joined with commas into
 * m_TagValue, which GetTagValue returns to the caller.
 */
using System.Collections.Generic;
using ModuBase;
using ModuConfig;
using ModuViewBind;
using TorteRia;
using ModuClientView;
using ModuClientControl;

namespace CalreZa
{
    //单据标记视图
    class PreTagView : BaseHtmlView
    {
        private TouchHtmlBox m_ViewFrom;
        private BaseMetaList<Tag.TagEntityMeta> m_Entity;

        /// <summary>
        /// Holds the incoming tag string until confirm; after confirm it holds the new selection.
        /// </summary>
        private string m_TagValue;

        //初始化标记
        public PreTagView(string TagValue)
        {
            m_TagValue = TagValue;
        }

        //取得标记值
        public string GetTagValue()
        {
            return m_TagValue;
        }

        //初始化控件
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlBox(this, "订单标记", OnConfirm);

            // InitData must run before InitBind, because OnTagListCreate binds m_Entity when the
            // list is created.
            InitData();
            InitBind();

            SetFromSize(920, 700);
            AddViewFrom(m_ViewFrom);
        }

        //初始化数据
        private void InitData()
        {
            var oOpera = new ModuHandleMarket.MarketTagOpera(m_Connect);

            m_Entity = new BaseMetaList<Tag.TagEntityMeta>();
            // Tags are loaded for the current shop only, through Config.ShopNo.
            var oList = oOpera.GetTagList(Config.ShopNo);

            foreach (var oItem in oList.each())
            {
                m_Entity.Add(new Tag.TagEntityMeta(oItem));
            }

            // With an empty or null incoming value, nothing is marked active. Otherwise a value
            // such as "A,B" is split and passed to every group so it can mark its matching items.
            if (!sys.IsNullOrEmpty(m_TagValue))
            {
                var oParam = sys.separ(m_TagValue, ',');

                foreach (var oTag in m_Entity.each())
                {
                    oTag.SetActive(oParam);
                }
            }
        }

        //绑定控件
        private void InitBind()
        {
            //标记数据
            var oMaster = new ViewBind();
            oMaster.AddField(
                new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlList("TagList", OnTagListCreate)
            );

            m_ViewFrom.SetPaneView(oMaster);
        }

        //加载标记列表
        private void OnTagListCreate(string kay,HtmlListData HtmlList)
        {
            HtmlList.Event.AddClick("Item", OnItemClick);
            HtmlList.BindData(m_Entity);
        }

        //点击标记
        private void OnItemClick(string ID,HtmlEventArgs Event)
        {
            var oEntity = Event.Meta as Tag.TagEntityMeta;

            // In a Single group the clicked item always ends active and every other item in the
            // group is cleared. Clicking an item that is already active keeps it active instead of
            // turning it off.
            if (oEntity.ItemType == ModuHandleMarket.TagItemType.Single)
            {
                foreach (var oItem in oEntity.ItemList.each())
                {
                    oItem.IsActive = oItem.PID == Event.Slot;
                }
            }
            else 
            {
                // In other group types only the clicked item flips its state, so several items can
                // be active at once.
                foreach (var oItem in oEntity.ItemList.each())
                {
                    if (oItem.PID != Event.Slot) continue;
                    oItem.IsActive = !oItem.IsActive;
                }
            }

            m_ViewFrom.GetHtmlList("TagList").RefreshData();
        }

        //确认保存
        private bool OnConfirm()
        {
            var oArr = new vstring();

            // The result is built from the groups in list order. For example, one active "A" in
            // the first group and "B" and "C" in the second give "A,B,C".
            foreach (var oTag in m_Entity.each())
            {
                oArr.AddRange(
                    oTag.ItemList.Where(s=>s.IsActive).Tovstring(s=>s.Value)
                );
            }

            m_TagValue = oArr.ToStr(",");

            return true;
        }
    }
}
