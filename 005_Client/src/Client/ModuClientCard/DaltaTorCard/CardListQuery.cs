/*
 * Card lookup screen with a header (search, query and read-card buttons), a list of matching cards
 * on the left and a CardInfoWidget detail panel on the right. Search text or a device read fills
 * the list through CardOpera.FormatCardInfo. UpCardInfo then shows the selected row's card, or
 * empties the panel when no row is selected. Selecting a row passes that row's CardNo column
 * straight to CardInfoWidget.SetCardInfo.
 */
using ModuBase;
using ModuClientView;
using ModuControl;
using ModuData;
using ModuHandleCard;
using DalsaRio;
using NorleZo;
using ModuViewBind;
using ModuViewBox;
using TorteRia;

namespace DaltaTorCard
{
	internal class CardListQuery : BaseView
	{
		private TouchSimpHandle m_ViewFrom;
		private CardInfoWidget m_CardWidge;
		private CardReadWidget m_ReadWidget;
		private CardOpera m_CardOpera;

		public override void InitControl()
		{
			m_ViewFrom = new TouchSimpHandle(this);
			// InitBind runs before AddViewFrom so the head, pane and right views are set up on
			// m_ViewFrom before it is added.
			InitBind();
			AddViewFrom(m_ViewFrom);
		}


		private void InitBind()
		{
			m_CardOpera = new CardOpera(m_Connect);
			m_CardWidge = new CardInfoWidget(this);
			m_ReadWidget = new CardReadWidget(this);


			HeadViewBind HeadView = new HeadViewBind();
			HeadView.AddTitle("卡查询", OnBackClick);
			HeadView.AddSearch();
			HeadView.AddButtonQuery(OnCardQuery);
			HeadView.AddButton("DeviceRead", "读卡", OnCardRead);
			m_ViewFrom.SetHeadView(HeadView);

			ViewBind PaneView = new ViewBind();
			PaneView.AddField(new FieldListView("CardList", OnCreateCardList));
			m_ViewFrom.SetPaneView(PaneView);

			ViewBind RightView = new ViewBind();
			RightView.AddField(new FieldHtmlView("CardInfo", OnCreateCardInfo));
			m_ViewFrom.SetRightView(RightView);
		}

		private void OnCreateCardList(string Kay, ListViewData ListView)
		{
			ListView.InstColumn(new smap(
				"CardNo", "卡号",
				"Name", "姓名",
				"Mobile", "电话",
				"Balance", "余额",
				"Score", "积分",
				"State", "状态"
			));
			// State column values are displayed through CardOpera's state-type map instead of as
			// stored.
			ListView.Source.SetColumnDisplay("State", CardOpera.GetStateTypeMap());
			ListView.SetCallRowSelect(OnCardSelect);
		}

		private void OnCreateCardInfo(string kay, HtmlViewData HtmlView)
		{
			m_CardWidge.InitView(HtmlView);
		}

		private void OnCardSelect(smap Info)
		{
			m_CardWidge.SetCardInfo(Info["CardNo"]);
		}

		private void OnCardQuery(string ID, HtmlEventArgs Event)
		{
			QueryCardList();
		}

		private void OnCardRead(string ID, HtmlEventArgs Event)
		{
			// A failed or cancelled read leaves the list as it was. A successful read replaces the
			// list with that single card.
			if (!m_ReadWidget.DeviceRead(out CardInfoMeta CardInfo)){return;}
			CardInfoList mCardList = new CardInfoList();
			mCardList.Add(CardInfo);
			vmap mVmap = m_CardOpera.FormatCardInfo(mCardList);
			m_ViewFrom.SetFieldSource("CardList", mVmap);
			UpCardInfo();
		}

		private void QueryCardList()
		{
			string Code = m_ViewFrom.GetHeadSearch();
			// An empty search box is ignored without a message. An empty result shows a toast and
			// keeps the previous list.
			if(Code == "")
			{ return; }
			CardInfoList mCardList  = m_ReadWidget.QueryCardList(Code);
			if(mCardList.size() == 0)
			{
				ToastView.Show(this, "查找不到卡信息");
				return;
			}
			vmap mVmap = m_CardOpera.FormatCardInfo(mCardList);
			m_ViewFrom.SetFieldSource("CardList", mVmap);
			UpCardInfo();
		}

		private void UpCardInfo()
		{
			// After the list source changes, whichever row the list reports as selected decides
			// the panel; null empties it.
			smap mItem = m_ViewFrom.GetListView("CardList").GetSelected();
			if (mItem == null)
			{ m_CardWidge.EmptyCardInfo(); return; }
			m_CardWidge.SetCardInfo(mItem["CardNo"]);
		}

		private void OnBackClick(string ID, HtmlEventArgs Event)
		{
			BackView();
		}
	}
}
