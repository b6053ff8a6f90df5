/*
 * Member lookup dialog. The user types a card number on a numeric keyboard, or uses an optional
 * launch action supplied by the caller. After the dialog closes with success, the found card is
 * available through GetCardInfo.
 */
using System.Windows.Forms;

using ModuBase;
using ModuCloud;
using ModuConfig;

using ModuViewBox;
using TorteRia;
using ModuControl;

using ModuHandleBase;
using ModuHandleCard;

namespace DalsaRio
{
    public class CardLoginBox : BaseHtmlView
    {
        TouchHtmlView m_ViewFrom;
        EntityMeta m_Entity;
        CardReadWidget m_ReadWidget;

        CardInfoMeta m_CardInfo;

        /// <summary>
        /// IsLaunch tells the bound view whether a launch action is available.
        /// </summary>
        class EntityMeta : KeyBoardEntityMeta
        {
            public bool IsLaunch
            {
                get;
                set;
            }

            public EntityMeta()
            {
                this.EnterName = "搜索";
            }

        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "会员查询");
            m_ViewFrom.SetStyle(HtmlDialogStyle.KeyBoard);
            InitBind();
            SetFromSize(690, 650);
            AddViewFrom(m_ViewFrom);
        }

        public delegate string CardLaunchEvent();

        CardLaunchEvent OnCardLaunch;

        /// <summary>
        /// Must be called before InitControl, because InitBind reads OnCardLaunch once to set
        /// IsLaunch.
        /// </summary>
        public void SetLaunch(CardLaunchEvent Call)
        {
            OnCardLaunch = Call;
        }

        public CardInfoMeta GetCardInfo()
        {
            return m_CardInfo;
        }

        private void InitBind()
        {
            m_ReadWidget = new CardReadWidget(this);
            m_Entity = new EntityMeta();
            if (OnCardLaunch != null)  m_Entity.IsLaunch = true;

            m_ViewFrom.AddClick("Launch", OnLaunch);
            m_ViewFrom.AddClick("Clear", OnClear);
            m_ViewFrom.AddWidget(new KeyBoardWidget(KeyBoardMode.Number));
            m_ViewFrom.GetHtmlView().Control.SetEdit("Text", new HtmlEditStyle { FontSize = 21, OnKeyDown = OnKeyDownEvent, ImeDisable = true });
            m_ViewFrom.BindData(m_Entity);
        }

        private void OnClear(object ID, HtmlEventArgs Event)
        {
            m_ViewFrom.SetFieldValue("Text", "");
        }

        private void OnLaunch(object ID, HtmlEventArgs Event)
        {
            // The launch action returns a card number; an empty one leaves the dialog open.
            string CardNo = OnCardLaunch();
            if (sys.IsNullOrEmpty(CardNo)) return;

            CardOpera Card = new CardOpera(this.m_Connect);
            // Fetches the card by number through CardOpera on the dialog's connection, then closes
            // the dialog.
            m_CardInfo = Card.GetCardInfo(CardNo);

            HideView(true);
        }

        private void OnSearch()
        {
            string CardNo = m_ViewFrom.GetHtmlView().GetFieldValue("Text");
            if (sys.IsNullOrEmpty(CardNo)) return;

            // Closes only when the read widget finds the card; otherwise the dialog stays open for
            // another try.
            if (!m_ReadWidget.FindCardNo(CardNo, out m_CardInfo))
                return;

            HideView(true);
        }

        private void OnKeyDownEvent(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;

            OnSearch();
        }
    }
}
