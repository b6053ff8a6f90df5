/*
 * Modal dialog that lists several matching cards and returns the one the user picks. The
 * constructor keeps the list, and InitControl builds a blue touch view of 800×650 with one bound
 * item per card. A click on a Card element whose slot holds a card number records that number and
 * hides the dialog. GetCardInfo then looks the number up in the kept list.
 */
using TorteRia;
using ModuControl;
using ModuClientView;
using ModuViewBox;
using DalsaRio.Card.Entity;
using ModuHandleCard;
using ModuBase;

namespace DalsaRio
{
    //------------------------------------------------------------------------
    // 描述：卡片选择
    public class CardSelectBox : BaseHtmlView
    {
        TouchHtmlView m_ViewFrom;
        CardSelectEntityMeta m_Entity;

        CardInfoList m_CardList;
        string m_CardNo;

        //视图数据
        public CardSelectBox(CardInfoList CardList)
        {
            m_CardList = CardList;
        }
        //获取卡片信息
        public CardInfoMeta GetCardInfo()
        {
            return m_CardList.FindItem(s => s.CardNo == m_CardNo);
        }
        //初始化
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "卡选择");
            m_ViewFrom.SetStyle(HtmlDialogStyle.Blue);

            InitBind();

            SetFromSize(800, 650);
            AddViewFrom(m_ViewFrom);
        }

        //新建列表
        CardSelectEntityMeta NewEntity()
        {
            CardOpera CardOpr = new CardOpera(m_Connect);

            CardSelectEntityMeta Entity = new CardSelectEntityMeta();
            Entity.ItemList = new BaseMetaList<CardSelectEntityMeta.CardItemMeta>();
            // Each item receives the card's raw values first and the formatted values from
            // FormatCardInfo second.
            foreach (CardInfoMeta Info in m_CardList.each())
            {
                CardSelectEntityMeta.CardItemMeta Item = new CardSelectEntityMeta.CardItemMeta();
                Item.SetValue(Info.GetValue());
                Item.SetValue(CardOpr.FormatCardInfo(Info));
                Entity.ItemList.Add(Item);
            }
            return Entity;
        }
        //初始化绑定
        void InitBind()
        {
            m_Entity = NewEntity();

            m_ViewFrom.AddClick("Card", OnCardSelect);

            m_ViewFrom.BindData(m_Entity);
        }
        //卡片选择
        void OnCardSelect(string ID, HtmlEventArgs Event)
        {
            // Clicks with an empty slot are ignored, so the dialog stays open.
            if (sys.IsNullOrEmpty(Event.Slot)) return;

            m_CardNo = Event.Slot;
            HideView(true);
        }
    }
}
