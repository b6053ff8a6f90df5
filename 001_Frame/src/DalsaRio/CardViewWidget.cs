/*
 * Shows the current member card in a view and lets the user search for, pick or remove it.
 * CardViewEntityMeta is the bound data: the selected card, the filter text and formatted display
 * fields. OnCardViewCreate, reached through the FieldHtmlView from GetFieldBind, must run before
 * the view can refresh or search. Lookups go through a CardReadWidget whose flags are never set
 * here, so typing a card number finds only cards whose ReadType is ReadOnly.
 */
using System.Windows.Forms;
using TorteRia;
using ModuClientView;
using ModuControl;
using ModuBase;
using ModuConfig;
using ModuViewBind;
using ModuHandleCard;
using ModuViewBox;

namespace DalsaRio
{
    public class CardViewEntityMeta : BaseMeta
    {
        

        public CardInfoMeta CardInfo { set; get; } 
        /// <summary>
        /// True whenever a card is set.
        /// </summary>
        public bool IsCardSign { get { return CardInfo != null; } }

        public string CardFilter{ set; get; }

        public string CardTypeName{ set; get; }

        public string Mobile{ set; get; }

        public string Balance{ set; get; }

        public string Score{ set; get; }
    }

    //会员信息部件
    public class CardViewWidget
    {
        BaseHtmlView m_BaseView;
        HtmlViewData m_HtmlView;

        CardOpera m_CardOpera;
        CardReadWidget m_ReadWidget;

        //控件数据
        CardViewEntityMeta m_Entity;

        //搜索视图
        public CardViewWidget(BaseHtmlView BaseView)
        {
            m_BaseView = BaseView;
            m_ReadWidget = new CardReadWidget(BaseView);
            m_Entity = new CardViewEntityMeta();

            m_CardOpera = new CardOpera(BaseView.m_Connect);
        }

        //获取控件创建绑定
        public FieldBind GetFieldBind()
        {
            return new FieldHtmlView("CardView", OnCardViewCreate);
        }

        //设置卡片
        public void SetCardInfo(CardInfoMeta CardInfo)
        {
            m_Entity.CardInfo = CardInfo;
            // A null card clears the selection but leaves the formatted fields of any earlier card
            // in the entity.
            if (CardInfo != null) m_Entity.SetValue(m_CardOpera.FormatCardInfo(CardInfo));
            UpViewData();
        }
        //获取会员信息
        public CardInfoMeta GetCardInfo()
        {
            return m_Entity.CardInfo;
        }

        //会员查看控件
        public void OnCardViewCreate(string kay,HtmlViewData HtmlView)
        {
            m_HtmlView = HtmlView;

            HtmlView.Event.AddClick("FilterClear", OnFilterClear);
            HtmlView.Event.AddClick("CardQuery", OnCardQuery);
            HtmlView.Event.AddClick("CardRemove", OnCardRemove);

            // Enter in the filter box searches for the typed value; other keys are ignored.
            HtmlView.Control.SetEdit("CardFilter", new HtmlEditStyle() { OnKeyDown = OnFilterKeyDown });
            HtmlView.Focus.SetDefaultFocus("CardFilter");

            HtmlView.SetTemplate(GetType().Assembly, "CardViewWidget");

            HtmlView.BindData(m_Entity);
        }
        //更新显示
        void UpViewData()
        {
            // Does nothing until OnCardViewCreate has supplied the view.
            if (m_HtmlView == null) return;
            m_HtmlView.RefreshData();
        }

        //查询过滤文本输入
        void OnFilterKeyDown(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Enter) return;

            if (sys.IsNullOrEmpty(Value)) return;
            FindCard(Value);
        }
        //查询清空关键字
        void OnFilterClear(string ID, HtmlEventArgs Event)
        {
            m_Entity.CardFilter = "";
            UpViewData();
        }
        //设置数据显示
        void SetEntityData(CardInfoMeta CardInfo)
        {
            m_Entity.CardInfo = CardInfo;
            m_Entity.SetValue(m_CardOpera.FormatCardInfo(CardInfo));
            UpViewData();
        }
        //搜索卡片
        void FindCard(string CardKay)
        {
            CardInfoMeta CardInfo;
            if (!m_ReadWidget.FindCardNo(CardKay, out CardInfo)) return;
 
            // The filter is cleared only after a successful lookup; on failure FindCardNo has
            // already shown a toast, and the keyword stays for editing.
            m_HtmlView.SetFieldValue("CardFilter", "");
            SetEntityData(CardInfo);
        }
        //查询搜索会员
        void OnCardQuery(string ID, HtmlEventArgs Event)
        {
            string CardKay = m_HtmlView.GetFieldValue("CardFilter");
            // An empty filter opens CardLoginBox instead of searching.
            if (sys.IsNullOrEmpty(CardKay))
            {
                CardLoginBox Dialog = new CardLoginBox();
                if (!Dialog.ShowDialog(m_BaseView)) return;
                SetEntityData(Dialog.GetCardInfo());
                return;
            }

            FindCard(CardKay);
        }
        //移除会员
        void OnCardRemove(string ID, HtmlEventArgs Event)
        {
            // Only CardInfo is cleared; IsCardSign becomes false while the formatted fields keep
            // their old values.
            m_Entity.CardInfo = null;
            UpViewData();
        }
    }
}
