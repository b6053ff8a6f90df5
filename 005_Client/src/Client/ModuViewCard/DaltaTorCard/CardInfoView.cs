/*
 * Dialog showing one card's details in a 450 by 630 HTML view through CardInfoWidget, with a Close
 * button that hides it. The card number is fixed at construction and loaded when the controls are
 * initialised.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleCard;
using ModuHandlePay;
using DalsaRio;
using DaltaTorCard.Widget;
using DaltaTorGive;
using DaltaTorPay;
using ModuViewBind;
using ModuViewBox;
using TorteRia;

namespace DaltaTorCard
{
	public class CardInfoView : BaseHtmlView
	{
		private TouchHtmlView m_ViewFrom;
		private CardInfoWidget m_CardWidge;

		private string m_CardNo;

		public CardInfoView(string CardNo)
		{
			m_CardNo = CardNo;
		}

		public override void InitControl()
		{
			m_ViewFrom = new TouchHtmlView(this);
			InitBind();
			SetFromSize(450, 630);
			AddViewFrom(m_ViewFrom);
		}

		private void InitBind()
		{
			m_ViewFrom.AddClick("Close", OnClose);
			m_CardWidge = new CardInfoWidget(this);
			m_CardWidge.InitView(m_ViewFrom.GetHtmlView());
			// SetCardInfo must come after InitView, since it binds into the view set there.
			m_CardWidge.SetCardInfo(m_CardNo);
		}

		private void OnClose(string ID, HtmlEventArgs Event)
		{
			HideView(true);
		}
	}
}
