/*
 * Handles card top-ups. It lists top-up plans in an HTML view and reports the clicked plan through
 * the IncomeChangeEvent callback. NewIncomeInfo turns a card number plus a plan or custom amount
 * into a CardIncomeInfoMeta: it verifies the card and the order, then asks for gifts when a give
 * plan applies. SaveIncome opens the payment dialog, whose confirm callback OnOrderConfirm checks
 * the payments and saves the order. Each step shows its own message and returns null or false on
 * failure, so callers just stop. InitView must run before OnIncomeClick or UpIncomeList, since
 * both refresh m_HtmlView.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleCard;
using ModuHandlePay;
using ModuHandleGive;
using DalsaRio;
using DaltaTorCard.Widget;
using DaltaTorGive;
using DaltaTorPay;
using ModuViewBind;
using ModuViewBox;
using TorteRia;
using System.Linq;

namespace DaltaTorCard
{
	internal class IncomeWidget
	{
		private IBaseHtmlInfo m_BaseView;
		private ConnectManag m_Connect;
		private CardOpera m_CardOpera;
		private CardVerif m_CardVerif;
		private CardIncomeOrder m_IncomeOrder;
		private IncomeHandle m_Handle;
		private HtmlViewData m_HtmlView;

		public delegate void IncomeChangeEvent(IncomeEntityMeta Income);
		/// <summary>
		/// Optional listener set by SetIncomeChange. When it is null, a plan click only updates the
		/// list.
		/// </summary>
		private IncomeChangeEvent OnIncomeChange = null;

		public IncomeWidget(IBaseHtmlInfo BaseView)
		{
			m_BaseView = BaseView;
			m_Connect = BaseView.GetConnect();
			m_CardOpera = new CardOpera(m_Connect);
			m_CardVerif = new CardVerif(m_Connect);
			m_IncomeOrder = new CardIncomeOrder(m_Connect);
			m_Handle = new IncomeHandle(m_Connect);
		}

		public void SetIncomeChange(IncomeChangeEvent Call)
		{
			OnIncomeChange = Call;
		}

		public void InitView(HtmlViewData HtmlView)
		{
			HtmlView.Event.AddClick("Income", OnIncomeClick);

			HtmlView.SetTemplate(GetType().Assembly, "Widget.Income");
			HtmlView.BindData(m_Handle.GetEntity());
			m_HtmlView = HtmlView;
		}

		private void OnIncomeClick(string ID, HtmlEventArgs Event)
		{
			IncomeEntityList mList = m_Handle.GetEntity().IncomeList;
			// The clicked plan is looked up by IncomeNo before the "*" check. That way the custom
			// entry's amount is written onto the same item that is then passed to the listener.
			IncomeEntityMeta mItem = mList.Where(s => s.IncomeNo == Event.Slot).GetTop();
			if (Event.Slot == "*")
			{
				NumInputBox NumView = new NumInputBox("充值金额");
				NumView.SetRange(0, 100000);
				if (!NumView.ShowDialog(m_BaseView, "自定义充值"))
				{ return; }
				double Value = NumView.GetInput();
				// The typed amount is written onto the matched item, so the listener receives the
				// custom value instead of the stored one.
				mItem.IncomeAmt = Value;
			}
			mList.SetActive(Event.Slot);
			m_HtmlView.RefreshData();
			if (OnIncomeChange != null)
				OnIncomeChange(mItem);
		}


		public void UpIncomeList(CardInfoMeta CardInfo)
		{
			m_Handle.UpIncomeList(CardInfo);
			m_HtmlView.RefreshData();
		}

		public void UpIncomeList(string CardType)
		{
			m_Handle.UpIncomeList(CardType);
			m_HtmlView.RefreshData();
		}

		/// <summary>
		/// Returns false only when the gift dialog is cancelled. With no give plan it returns true
		/// and GiveList stays null, so a null GiveList means no gifts, not failure.
		/// </summary>
		private bool GetGiveList(CardInfoMeta CardInfo, CardIncomeMeta Income, out GiveInfoList GiveList)
		{
			GiveList = null;  
			GivePlanMeta mGivePlan = m_IncomeOrder.GetIncomeGive(Config.ShopNo, Income);
			if (!mGivePlan.IsGivePlan())
			{
				return true;
			}
			GiveSelectView GiveView = new GiveSelectView(mGivePlan);
			GiveView.SetCardInfo(CardInfo);
			if (!GiveView.ShowDialog(m_BaseView, "赠送选择"))
			{
				return false;
			}
			GiveList = GiveView.GetGiveList();

			return true;
		}

		public CardIncomeInfoMeta NewIncomeInfo(string CardNo, double IncomeAmt)
		{
			return NewIncomeInfo(CardNo, m_Handle.GetCustomIncome(IncomeAmt));
		}

		public CardIncomeInfoMeta NewIncomeInfo(string CardNo, CardIncomeMeta Income)
		{
			string Err;
			CardInfoMeta mCardInfo = m_CardOpera.GetCardInfo(CardNo);
			// The card is checked against the shop using donated plus paid amount. For example,
			// IncomeAmt 100 with DonateAmt 20 is verified as 120.
			if (!m_CardVerif.VerifIncome(mCardInfo, Config.ShopNo, Income.DonateAmt + Income.IncomeAmt, out Err))
			{
				ToastView.Show(m_BaseView, Err);
				return null;
			}

			if (!m_IncomeOrder.VerifSave(Income, CardNo, out Err))
			{
				ToastView.Show(m_BaseView, Err);
				return null;
			}
			if (!GetGiveList(mCardInfo, Income, out GiveInfoList mGiveList))
			{
				return null;
			}
			CardIncomeInfoMeta NewInfo = new CardIncomeInfoMeta();
			NewInfo.CardInfo = mCardInfo;
			NewInfo.IncomeInfo = Income;
			NewInfo.GiveList = mGiveList;

			return NewInfo;
		}

		public bool SaveIncome(CardIncomeInfoMeta Income)
		{
			// Payment is requested for IncomeAmt alone. The whole Income object rides along as the
			// tag so OnOrderConfirm can get it back.
			PayOtherView PayView = new PayOtherView(OnOrderConfirm, Income.IncomeInfo.IncomeAmt, Income.CardInfo, ExchType.CardIncomePay);
			PayView.SetTag(Income);
			PayView.SetHidePay(m_Handle.GetHidePayList(Income.IncomeInfo));
			PayView.SetLimitCodeDisc(Income.IncomeInfo.LimitCodeDisc);
			// A false result from the dialog returns false with no success toast. The order itself
			// is saved inside OnOrderConfirm, not here.
			if (!PayView.ShowDialog(m_BaseView, ""))
			{ return false; }
			ToastView.Show(m_BaseView, "充值成功！");
			return true;
		}

		private bool OnOrderConfirm(PayList PayList, object Tag, out string Err)
		{
			Err = "";
			CardIncomeInfoMeta Income = Tag as CardIncomeInfoMeta;
			// PayList is attached before verification, so the object carries the payments even
			// when the check below fails.
			Income.PayList = PayList;

			if (!m_CardVerif.VerifIncomePay(Income.IncomeInfo, PayList, out Err))
			{ return false; }

			// The order is saved only after the payments pass verification. A save failure is
			// reported through Err with a generic message.
			if (!m_IncomeOrder.SaveIncome(Config.ShopNo, Income))
			{
				Err = "充值失败！";
				return false;
			}
			return true;
		}

	}
}
