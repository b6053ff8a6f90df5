/*
 * Builds the top bar of the sale screen from two panels. The seat panel has menu, order, meal type
 * and seat buttons. The management panel has product search, member login and logout, pickup and
 * quick-sale buttons. State lives in SaleHeadHandle, which supplies the data bound to both panels;
 * each handler that changes that state then refreshes the matching panel by name through the
 * shared view form. GetSeatInfo and GetUserInfo expose the current seat and member data to other
 * code.
 */
using ModuBase;
using ModuHandleBase;
using ModuViewBind;
using TorteRia;
using DalsaRio;
using NorleZo;
using ModuClientView;
using ModuConfig;
using ModuHandleBuy;
using ModuHandleCard;
using ModuViewBox;
using DaltaTorCard;

namespace CalreZa.Sale
{  /*销售云端*/
    /// <summary>
    /// 顶部组合控件
    /// </summary>
    class SaleHeadWidget
	{
		TouchSimpHtml m_ViewFrom ;

		SaleHeadHandle m_HeadHandle ;
		ISaleBuyData m_SaleInter ;
		/// <summary>
		/// Item-adding interface handed to the product filter flyout.
		/// </summary>
		IProdDetailData m_SelectInter ;

		SaleSearchWidget m_SearchWidget;


		public SaleHeadWidget(ISaleBuyData Inter,IProdDetailData SelectInter ) 
		{
			m_SaleInter = Inter ;
			m_SelectInter = SelectInter; 
			m_ViewFrom = Inter.GetViewFrom();
			m_HeadHandle = new SaleHeadHandle(Inter.GetBaseView().m_Connect);
			//查询
			m_SearchWidget = new SaleSearchWidget(m_SaleInter);
		}

		public void InitData(ProdBuyList ProdList )
		{ 
			m_HeadHandle.InitData() ; 
			m_SearchWidget.InitData( ) ;
		}

		public BuySeatMeta GetSeatInfo( )
		{return m_HeadHandle.GetSeatViewData() ; }

		public BuyUserMeta GetUserInfo( ) 
		{ return m_HeadHandle.GetManageViewData().UserInfo ; }

		public void AddViewBind( ViewBind View) 
		{
			View.AddField(new ViewStyle("315,100%",52) { Margin = 0 },
				new FieldHtmlView("SeatView",OnSeatViewCreate ),
				new FieldHtmlView("ManageView",OnManageViewCreate) ) ;
		}

		//不要 ConnecView 反射会释放 SessionData ，而控件没有释放刷新控件造成异常
		//绑定前端及数据
		public void OnSeatViewCreate( string kay, HtmlViewData HtmlView ) 
		{
			HtmlView.Event.AddClick("MenuHome",OnMenuHomeClick);
			HtmlView.Event.AddClick("Order",OnOrderClick);
			HtmlView.Event.AddClick("MealType",OnMealTypeClick );
			HtmlView.Event.AddClick("Seat",OnSeatClick);
			HtmlView.BindData(m_HeadHandle.GetSeatViewData()) ;
		}
		
		//绑定前端及数据
		public void OnManageViewCreate( string kay, HtmlViewData HtmlView ) 
		{
			// The search widget attaches its own bindings to the management panel before the click
			// handlers below are added.
			m_SearchWidget.BindSearch(HtmlView);

			HtmlView.Event.AddClick("SearchLook",OnSearchLook);
			HtmlView.Event.AddClick("UserLogin",OnUserLogin);
			HtmlView.Event.AddClick("UserInfo",OnUserInfo) ;
			HtmlView.Event.AddClick("UserClose",OnUserClose) ; 
			HtmlView.Event.AddClick("Take",OnTakeClick) ; 
			HtmlView.Event.AddClick("Quick",OnQuickClick) ; 
			HtmlView.BindData(m_HeadHandle.GetManageViewData()) ;
		}

		//商品查询筛选
		private void OnSearchLook(string ID, HtmlEventArgs Event) 
		{ 
			ProdFilterView view = new ProdFilterView(m_SelectInter);
            // No close callback is given, so nothing here runs when the filter flyout closes.
            view.ShowFlyout(m_SaleInter.GetBaseView(), FlyoutLocation.Right, null, new FlyoutIndent() { HorzIndent = 320 });
		}
        //--菜单
        private void OnMenuHomeClick(string ID, HtmlEventArgs Event) 
		{ m_SaleInter.GetBaseView().m_ManageView.ShowPopupMenu("",null) ; }

		//销售订单    产品模块/一线产品/DaltaTor/CalreZa/销售订单/SaleOrderView.cs
		private void OnOrderClick(  string ID, HtmlEventArgs Event  )
		{m_SaleInter.GetBaseView().ShowSwitch(new Order.SaleOrderView()) ; }

		//堂食
		private void OnMealTypeClick(  string ID, HtmlEventArgs Event  ) 
		{ 
			// The meal type is switched in the handle's data, and the seat panel shows the change
			// only after RefreshData.
			m_HeadHandle.SwitchMeal( ) ;
			m_ViewFrom.GetHtmlView("SeatView").RefreshData() ; 
		}

		//座位
		private void OnSeatClick(  string ID, HtmlEventArgs Event  ) 
		{ 
			SeatSelectView view = new SeatSelectView(m_HeadHandle.GetSeatViewData()) ; 
			// The dialog gets the handle's seat data; a cancelled dialog leaves the panel as it
			// is, and a confirmed one refreshes the seat panel.
			if ( ! view.ShowDialog(m_SaleInter.GetBaseView()) ) return ;
			m_ViewFrom.GetHtmlView("SeatView").RefreshData() ; 
		}

		private void OnUserLogin( string ID, HtmlEventArgs Event ) 
		{
			CardLoginBox view = new CardLoginBox( ) ;
			// The login box can call OnUserLaunch to get a card number from a separate dialog.
			view.SetLaunch(OnUserLaunch);
			if ( ! view.ShowDialog(m_SaleInter.GetBaseView()) ) return ;

			// Only a confirmed login stores the card info and refreshes the management panel.
			m_HeadHandle.SetUserInfo(view.GetCardInfo()) ;
			m_ViewFrom.GetHtmlView("ManageView").RefreshData() ; 
		}

		private string OnUserLaunch(  )
		{ 
			CardLaunchView view = new CardLaunchView() ;
			// Returns an empty string when the launch dialog is cancelled.
			return view.ShowDialog( m_SaleInter.GetBaseView()) ? view.GetCardNo() :"" ;
		}

		//会员信息 快捷方式菜单
		private void OnUserInfo(string ID, HtmlEventArgs Event) 
		{ m_SaleInter.GetBaseView().m_ManageView.ShowPopupMenu("UserInfo", new smap("CardNo",Event.Slot) ) ; }	
		/// <summary>
		/// 退出
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="Event"></param>
		private void OnUserClose(string ID, HtmlEventArgs Event )
		{ UserClear() ;}

		/// <summary>
		/// 退出
		/// </summary>
		public void UserClear()
		{
			// Setting null clears the member; the logout button uses this, and other code can call
			// it as well.
			m_HeadHandle.SetUserInfo(null) ;
			m_ViewFrom.GetHtmlView("ManageView").RefreshData() ;
		}

		//取货
		private void OnTakeClick(string ID, HtmlEventArgs Event) 
		{ 
			TakeQuickView view = new TakeQuickView();
            // Opens centered with no close callback.
            view.ShowFlyout(m_SaleInter.GetBaseView(), FlyoutLocation.Center);
        }
        //快捷销售
        private void OnQuickClick(string ID, HtmlEventArgs Event)
        { m_SaleInter.GetBaseView().m_ManageView.ShowPopupMenu("Quick", null); }
    }

}
