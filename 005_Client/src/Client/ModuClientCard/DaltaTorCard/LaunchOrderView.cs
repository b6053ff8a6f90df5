/*
 * Card issue screen. A LaunchWidget form sits in a 600-wide left pane and the IncomeWidget plan
 * list on the right, both using one IncomeWidget instance. Clicking a plan reaches OnIncomeChange,
 * which hands it to LaunchWidget.SetIncome. The Save button runs LaunchWidget.LaunchSave.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleCard;
using ModuHandlePay;
using NorleZo;
using DaltaTorCard.Widget;
using ModuViewBind;
using ModuViewBox;
using TorteRia;

namespace DaltaTorCard
{
	internal class LaunchOrderView : BaseView
	{
		private TouchSimpHandle m_ViewFrom;
		private LaunchWidget m_LaunchWidget;
		private IncomeWidget m_IncomeWidget;

		public override void InitControl()
		{
			m_ViewFrom = new TouchSimpHandle(this);
			InitBind();
			AddViewFrom(m_ViewFrom);
		}

		private void InitBind()
		{
			m_IncomeWidget = new IncomeWidget(this);
			// The callback is set before LaunchWidget is built. The same IncomeWidget is given to
			// LaunchWidget, so the form and the plan list work on one instance.
			m_IncomeWidget.SetIncomeChange(OnIncomeChange);
			m_LaunchWidget = new LaunchWidget(this, m_IncomeWidget);


			HeadViewBind HeadView = new HeadViewBind();
			HeadView.AddTitle("卡发行", OnBackClick);
			m_ViewFrom.SetHeadView(HeadView);

			ViewBind PaneView = new ViewBind();
			PaneView.AddField(new FieldHtmlView("CardView", OnCreateCardView));
			m_ViewFrom.SetPaneView(PaneView);
			m_ViewFrom.SetPaneWidth(600);

			ViewBind RightView = new ViewBind();
			RightView.AddField(new FieldHtmlView("IncomeView", OnCreateIncomeView));
			m_ViewFrom.SetRightView(RightView);

			m_ViewFrom.SetKeepFocus("CardNo");
		}

		private void OnCreateCardView(string kay, HtmlViewData HtmlView)
		{
			HtmlView.Event.AddClick("Save", OnSave);
			m_LaunchWidget.InitView(HtmlView);
		}

		private void OnCreateIncomeView(string kay, HtmlViewData HtmlView)
		{
			m_IncomeWidget.InitView(HtmlView);
		}

		private void OnIncomeChange(IncomeEntityMeta Income)
		{
			m_LaunchWidget.SetIncome(Income);
		}

		private void OnSave(string ID, HtmlEventArgs Event)
		{
			m_LaunchWidget.LaunchSave();
		}

		private void OnBackClick(string ID, HtmlEventArgs Event)
		{
			BackView();
		}
	}
}
