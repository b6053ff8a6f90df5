/*
 * Drives an HTML panel showing one card's details. InitView registers the click handlers and loads
 * the embedded "Widget.CardInfo" template in its "Empty" layout. SetCardInfo binds that card's
 * entity from CardInfoHandle and switches to "default". The click handlers swap templates by event
 * slot, pick a top-up plan, or run a top-up through IncomeWidget and then re-bind the card.
 * InitView must run before SetCardInfo, EmptyCardInfo or any handler, since they all use
 * m_HtmlView.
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
	internal class CardInfoWidget
	{
		private IBaseHtmlInfo m_BaseView;
		private HtmlViewData m_HtmlView;
		private DaltaTorCard.Widget.CardInfoHandle m_Handle;
		private IncomeWidget m_IncomeWidget;
		/// <summary>
		/// Number of the card currently shown. SetCardInfo sets it, EmptyCardInfo clears it to "",
		/// and both top-up handlers pass it on.
		/// </summary>
		private string m_CardNo;

		public CardInfoWidget(IBaseHtmlInfo BaseView)
		{
			m_BaseView = BaseView;
			m_Handle = new CardInfoHandle(BaseView.GetConnect());
			m_IncomeWidget = new IncomeWidget(BaseView);
		}

		public void InitView(HtmlViewData HtmlView)
		{
			HtmlView.Event.AddClick("Link", OnLink);
			HtmlView.Event.AddClick("Edit", OnEdit);
			HtmlView.Event.AddClick("IncomeItem", OnIncomeItem);
			HtmlView.Event.AddClick("IncomeCustom", OnIncomeCustom);
			HtmlView.Event.AddClick("IncomePay", OnIncomePay);
			HtmlView.Event.AddClick("Ticket", OnTicket);

			HtmlView.SetTemplate(GetType().Assembly, "Widget.CardInfo");
			HtmlView.Template.SetHtml("Empty");
			HtmlView.Template.SetCss("Empty");
			m_HtmlView = HtmlView;
		}

		/// <summary>
		/// HTML and CSS are always switched together under one name, so layout and style never come
		/// from different templates.
		/// </summary>
		private void SetTemplate(string Name)
		{
			m_HtmlView.Template.SetHtml(Name);
			m_HtmlView.Template.SetCss(Name);
		}

		public void SetCardInfo(string CardNo)
		{
			m_CardNo = CardNo;
			m_HtmlView.BindData(m_Handle.GetEntity(CardNo));
			SetTemplate("default");
		}

		public void EmptyCardInfo()
		{
			m_CardNo = "";
			SetTemplate("Empty");
		}

		private void OnLink(string ID, HtmlEventArgs Event)
		{
			SetTemplate(Event.Slot);
		}

		private void OnEdit(string ID, HtmlEventArgs Event)
		{
		}

		private void OnTicket(string ID, HtmlEventArgs Event)
		{
			m_Handle.SetTicketCurrent(Event.Slot);
			SetTemplate("Ticket");
		}

		private void OnIncomeItem(string ID, HtmlEventArgs Event)
		{
			// The handle records the plan for the clicked slot. RefreshData then redraws the
			// existing data without fetching the card entity again.
			m_Handle.IncomeCheck(Event.Slot);
			m_HtmlView.RefreshData();
		}

		private void OnIncomeCustom(string ID, HtmlEventArgs Event)
		{
			// A custom amount is limited to 0..100000. Cancelling the dialog ends the flow with
			// nothing saved.
			NumInputBox NumView = new NumInputBox("充值金额");
			NumView.SetRange(0, 100000);
			if (!NumView.ShowDialog(m_BaseView, "自定义充值"))
			{ return; }
			double Value = NumView.GetInput();
			CardIncomeInfoMeta IncomeInfo = m_IncomeWidget.NewIncomeInfo(m_CardNo, Value);
			if (IncomeInfo == null) { return; }
			if (!m_IncomeWidget.SaveIncome(IncomeInfo))
			{ return; }
			// After a successful save, the card entity is fetched and bound again so the panel
			// shows the card's state after the top-up.
			m_HtmlView.BindData(m_Handle.GetEntity(m_CardNo));

		}

		private void OnIncomePay(string ID, HtmlEventArgs Event)
		{
			// GetIncome returns the plan picked earlier through OnIncomeItem. Null means none was
			// chosen, so only a toast is shown.
			CardIncomeMeta Income = m_Handle.GetIncome();

			if (Income == null)
			{
				ToastView.Show(m_BaseView, "请先选择一个充值方案");
				return;
			}

			CardIncomeInfoMeta IncomeInfo = m_IncomeWidget.NewIncomeInfo(m_CardNo, Income);
			if (IncomeInfo == null) { return; }
			if (!m_IncomeWidget.SaveIncome(IncomeInfo))
			{ return; }
			m_HtmlView.BindData(m_Handle.GetEntity(m_CardNo));
		}
	}
}
