/*
 * Single-choice data and the HTML widget that drives it. RadioEntityList holds key/value items
 * tagged with one widget ID, and the list is found in the bound meta under that same ID.
 * RadioWidget registers its click handler only when the view calls Init, so clicks are handled
 * only after that. A click on an item activates its key, runs the optional callback and then
 * refreshes the view.
 */
using ModuBase;
using TorteRia;
using System.Collections.Generic;

namespace DalsaRio
{
    /// <summary>
    /// 单选实体类
    /// </summary>
    public class RadioEntityMeta : BaseMeta
    {
        /// <summary>
        /// 控件ID
        /// </summary>
        public string WidgetID { get; set; }
        /// <summary>
        /// 键值
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 标准名称
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsCheck { get; set; }
    }

    /// <summary>
    /// 单选列表类
    /// </summary>
    public class RadioEntityList : BaseMetaList<RadioEntityMeta>
    {
        /// <summary>
        /// 单选列表类
        /// </summary>
        public RadioEntityList()
        {

        }
        /// <summary>
        /// 单选列表类
        /// </summary>
        /// <param name="WidgetID">控件ID</param>
        /// <param name="Data">列表数据</param>
        public RadioEntityList(string WidgetID, smap Data) 
        {
            // Each entry of Data becomes one item, in the order Data enumerates. No item starts
            // checked, since IsCheck defaults to false.
            foreach(var s in Data.each())
            {
                Add(new RadioEntityMeta() { Key = s.Key, Value = s.Value, WidgetID = WidgetID });
            }
        }
        /// <summary>
        /// 默认激活
        /// </summary>
        public void DefaultActive()
        {
            ForEach(s => s.IsCheck = false);
            // The size check keeps GetTop off an empty list. With three items, the first ends up
            // checked and the other two cleared.
            if(size() > 0) GetTop().IsCheck = true;
        }
        /// <summary>
        /// 设置激活项目
        /// </summary>
        /// <param name="Key">键值</param>
        public void SetActive(string Key)
        {
            // Every item whose key matches is checked and all others are cleared. An unknown key
            // therefore leaves nothing checked, and GetActive then returns "".
            foreach(var s in each())
            {
                if(s.Key == Key)
                {
                    s.IsCheck = true;
                }
                else
                {
                    s.IsCheck = false;
                }
            }
        }
        /// <summary>
        /// 获取激活项目
        /// </summary>
        public string GetActive()
        {
            // Returns the key of the first checked item, scanning in list order.
            foreach (var s in each())
            {
                if (s.IsCheck) return s.Key;
            }
            return "";
        }
        /// <summary>
        /// 设置选中值
        /// </summary>
        /// <param name="Key">键值</param>
        public void SetCheck(string Key)
        {
            // Unlike SetActive, this flips only the matching items and leaves the rest as they
            // are. Several items can end up checked this way, and GetActive reports the first of
            // them.
            foreach (var s in each())
            {
                if (s.Key == Key)
                {
                    s.IsCheck = !s.IsCheck;
                }
            }
        }
    }

    /// <summary>
    /// 单选控件
    /// </summary>
    public class RadioWidget : IHtmlViewWidget
    {
        /// <summary>
        /// 视图数据
        /// </summary>
        private HtmlViewData m_HtmlView = null;
        /// <summary>
        /// 点击事件
        /// </summary>
        private DelegateClick OnClick = null;
        /// <summary>
        /// 控件ID
        /// </summary>
        private string m_WidgetID = null;

        /// <summary>
        /// 单选控件
        /// </summary>
        public RadioWidget()
        {

        }
        /// <summary>
        /// 单选控件
        /// </summary>
        /// <param name="WidgetID">控件ID</param>
        public RadioWidget(string WidgetID)
        {
            m_WidgetID = WidgetID;
        }
        /// <summary>
        /// 单选控件
        /// </summary>
        /// <param name="WidgetID">控件ID</param>
        /// <param name="Click">点击事件</param>
        public RadioWidget(string WidgetID, DelegateClick Click)
        {
            m_WidgetID = WidgetID;
            OnClick = Click;
        }

        HtmlExtendParam IHtmlViewWidget.GetParam()
        {
            return new HtmlExtendParam(this);
        }

        void IHtmlViewWidget.Init(HtmlViewData HtmlView)
        {
            m_HtmlView = HtmlView;
            // Without a widget ID no click handler is registered, so the widget never changes the
            // selection.
            if (!sys.IsNullOrEmpty(m_WidgetID))
            {
                m_HtmlView.Event.AddClick(m_WidgetID, OnItemClick);
            }
        }
        /// <summary>
        /// 项目点击事件
        /// </summary>
        /// <param name="ID">控件ID</param>
        /// <param name="Event">事件参数</param>
        private void OnItemClick(string ID, HtmlEventArgs Event)
        {
            // The bound meta must hold this widget's RadioEntityList under the same ID used to
            // register the click.
            object Val = Event.Meta.FindObject(m_WidgetID);
            if (Val == null) return;
            RadioEntityList List = Val as RadioEntityList;
            // Clicking the item that is already active returns here, so neither the callback nor
            // the refresh runs.
            if (List.GetActive() == Event.Slot) return;
            List.SetActive(Event.Slot);
            // The callback runs after SetActive, so it sees the new selection. The view is redrawn
            // only after the callback returns.
            if (!ReferenceEquals(OnClick, null)) OnClick(Event.Slot);
            m_HtmlView.RefreshData();
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="Key">键值</param>
        public delegate void DelegateClick(string Key);

    }
}
