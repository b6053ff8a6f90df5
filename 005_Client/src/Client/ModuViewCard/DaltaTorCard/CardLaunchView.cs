/*
 * Dialog with MaxMin style, 600 by 620, that issues a card through LaunchWidget with no plan list.
 * Save closes it only when LaunchSave succeeds. GetCardNo gives the caller the number entered at
 * the last save attempt.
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
	public class CardLaunchView : BaseHtmlView
	{
		private TouchHtmlView m_ViewFrom;
		private LaunchWidget m_LaunchWidget;
		private string m_CardNo = "";

		public override void InitControl()
		{
			m_ViewFrom = new TouchHtmlView(this, "卡发行");
			m_ViewFrom.SetStyle(HtmlDialogStyle.MaxMin);
			InitBind();
			SetFromSize(600, 620);
			AddViewFrom(m_ViewFrom);
		}

		public string GetCardNo()
		{
			return m_CardNo;
		}

		private void InitBind()
		{
			m_LaunchWidget = new LaunchWidget(this);
			m_LaunchWidget.InitView(m_ViewFrom.GetHtmlView());
			m_ViewFrom.GetHtmlView().Event.AddClick("Save", OnSave);
		}

		private void OnSave(string ID, HtmlEventArgs Event)
		{
			// The number is captured before saving, so GetCardNo returns the entered value even
			// when the save fails and the dialog stays open.
			m_CardNo = m_ViewFrom.GetHtmlView().GetFieldValue("CardNo");
			if (!m_LaunchWidget.LaunchSave())
			{
				return;
			}
			HideView(true);
		}
	}
}
