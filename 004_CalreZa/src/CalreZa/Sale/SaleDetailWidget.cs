/*
 * Shows the cloud sale's item list and its side panel, and turns clicks in them into changes to
 * the item list kept by SaleDetailHandle. The widget keeps one selected row index. Item clicks and
 * added items set it, and every side-panel action works on that row. After a change it either asks
 * the whole sale view to refresh through ISaleBuyData.UpViewData, or refreshes only its own list
 * and side panel through UpViewData. Held sales are pushed to and popped from BuyStayOrder. New
 * items pass through ProdTrackWidget before they reach the handle.
 */
using ModuBase;
using ModuClientView;
using ModuControl;
using ModuData;
using TorteRia;
using ModuViewBox;
using ModuCloud;
using DalsaRio;
using ModuHandleBuy;
using ModuConfig;
using ModuViewBind;
using ModuClientControl;
using ModuHandleBase;
using ModuMQ;
using NorleZo;

//商品明细控件 云端
namespace CalreZa.Sale
{  /*销售云端*/
	/// <summary>
	/// 商品明细控件 云端 销售
	/// </summary>
	class SaleDetailWidget : IProdDetailData
	{
		/// <summary>
		/// Connection taken from the sale view's base view; every handle and order object this
		/// widget creates is built on it.
		/// </summary>
		ConnectManag m_Connect ;
		TouchSimpHtml m_ViewFrom ;

		SaleDetailHandle m_DetailHandle ;
		ProdTrackWidget m_TrackWidget ;
		ISaleBuyData m_SaleInter ;
		/// <summary>
		/// Index of the selected item row, -1 when no row is selected; side-panel actions are
		/// ignored while it is negative.
		/// </summary>
		int m_SelectedRow = -1 ;

		public SaleDetailWidget(ISaleBuyData Inter ) 
		{
			m_Connect = Inter.GetBaseView().m_Connect;
			m_SaleInter = Inter;
			m_ViewFrom = Inter.GetViewFrom();
			//追溯 控件
			m_TrackWidget = new ProdTrackWidget(Inter.GetBaseView());
			m_DetailHandle = new SaleDetailHandle( m_Connect ) ;
		}

		//初始化界面数据
		public void InitData(ProdBuyList ProdList ) { m_DetailHandle.InitData(ProdList );  }

		//绑定明细列表
		public void AddViewBind( ViewBind View ) 
		{
			View.AddField(new ViewStyle("100%,55") { FillHeight = true,Margin = 0},
				new FieldHtmlList("DetailList",OnDetailListCreate),
				new FieldHtmlView("SiderView",OnSiderViewCreate) ) ;
		}

		//绑定前端控件
		private void OnDetailListCreate( string kay, HtmlListData HtmlList ) 
		{
			HtmlList.SetCallItemClick(OnDetailItemClick);
			// The list is bound once here; UpDetailData later refreshes it in place instead of
			// binding it again.
			HtmlList.BindData(m_DetailHandle.GetEntity()) ;
		}

		//绑定侧边栏
		public void OnSiderViewCreate( string kay, HtmlViewData HtmlView ) 
		{
			HtmlView.Event.AddClick("StayPush",OnStayPush);
			HtmlView.Event.AddClick("StayPop",OnStayPop);
			HtmlView.Event.AddClick(OnSiderClick );
			// Bound with row -1 at creation, since no row has been picked yet.
			HtmlView.BindData(m_DetailHandle.GetViewSiderData(-1) ) ;
		}

		//选中当前明细行
		private void OnDetailItemClick( smap Info ) 
		{
			// The clicked row index is read from the Row key of the item info.
			m_SelectedRow = Info["Row"].ToInt( ) ;
			UpSiderData( ) ;
		}
		/// <summary>
		/// 修改数量控件
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="Event"></param>
		private void OnSiderClick(  string ID, HtmlEventArgs Event )
		{
			// With no selected row there is nothing to change, for example after the list has been
			// emptied and the selection fell to -1.
			if ( m_SelectedRow < 0 ) return  ;

			//快捷键 修改数量
			if ( ID == "Add"  || ID == "Sub" || ID =="Delete" || ID=="Clear" )
			{
				// The four quick keys go to the handle by their ID, and then the whole sale view
				// is refreshed so the pay totals follow.
				m_DetailHandle.QuickProdQty(m_SelectedRow, ID) ; 
				m_SaleInter.UpViewData() ;
			} 

			//数量修改
			if ( ID == "Qty" ) 
			{
				//输入弹窗 
				ProdBuyMeta ProdInfo = m_DetailHandle.GetProdItem(m_SelectedRow ) ;
				// The input box starts from the row's current count; if the dialog is cancelled
				// the row is left unchanged.
				NumInputBox KayBox = new NumInputBox(ProdInfo.ItemCnt);
				if ( ! KayBox.ShowDialog(m_SaleInter.GetBaseView(), ProdInfo.ProdName ) ) 
					return  ;
				m_DetailHandle.SetProdQty(m_SelectedRow, KayBox.GetInput());
				//更新界面数据
				m_SaleInter.UpViewData();
				return ;
			}

			//详细数据 修改
			if ( ID == "Edit") 
			{
				SaleProdEdit view = new SaleProdEdit(m_DetailHandle.GetProdItem(m_SelectedRow ) ) ;
				// The edit panel opens on the right with a 320 indent; changes are applied only in
				// OnProdEdit, when the panel closes with a true state.
				view.ShowFlyout(m_SaleInter.GetBaseView(), FlyoutLocation.Right,OnProdEdit,new FlyoutIndent() {HorzIndent = 320} ) ;
				return ;				
			} 

		}

		//修改明细回调
		private void OnProdEdit(BaseHtmlView View, bool ReState ) 
		{
			if ( ! ReState ) return ;
			ProdBuyMeta ProdInfo = (View as SaleProdEdit).GetProdInfo( ) ;
			// Writes to m_SelectedRow as it is at the moment the panel closes.
			m_DetailHandle.SetProdItem(m_SelectedRow, ProdInfo) ;
			//更新界面数据
			m_SaleInter.UpViewData();
		}

		#region ========挂单操作========
		//挂单--新购物挂起
		/// <summary>
		/// 商品挂起
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="Event"></param>
		private void OnStayPush(string ID, HtmlEventArgs Event ) 
		{
			ProdBuyList ProdList = m_DetailHandle.GetProdList();
			// An empty list is not held, and holding is skipped while the SaleStayNot setting is
			// true.
			if ( ProdList.size() == 0 ) return ;
			SyemOpera OperaSyem = new SyemOpera(m_Connect);
			if ( OperaSyem.GetConfigBool("SaleStayNot") ) return ;
			//挂单记录
			BuyStayOrder BuyOrder = new BuyStayOrder(m_Connect ) ;
			if ( ! BuyOrder.SaleStay(ProdList, m_SaleInter.GetSeatInfo()) )
			{ ToastView.Show(m_SaleInter.GetBaseView(),"挂单失败！"); return ;}
			// The list is emptied only after the hold record is saved; if saving fails, a toast is
			// shown and the items stay.
			ProdList.clear();
			// Refreshes only this widget's list and side panel.
			UpViewData();
		}

		//挂单--调出已挂起
		/// <summary>
		/// 商品挂起调用
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="Event"></param>
		private void OnStayPop(string ID, HtmlEventArgs Event ) 
		{	
			StayListView view = new StayListView();   //查询历史订单--点选调出
			// The chosen hold is loaded in OnStayHide once the flyout closes with a true state.
			view.ShowFlyout(m_SaleInter.GetBaseView(), FlyoutLocation.Right, OnStayHide, new FlyoutIndent(){HorzIndent=320} ) ;
		}

		/// <summary>
		/// 查询挂起调用
		/// </summary>
		/// <param name="View"></param>
		/// <param name="ReState"></param>
		private void OnStayHide( BaseHtmlView View, bool ReState  ) 
		{
			if ( ! ReState ) return ;
			var StaySID = (View as StayListView).GetStaySID( ) ;
			BuyStayOrder StayOrder = new BuyStayOrder( m_Connect  ) ;
			BuyStayQuery StayQuery = new BuyStayQuery(m_Connect);
			//调用挂单数据
			m_DetailHandle.SetProdList(StayQuery.GetProdBuyList(StaySID));
			//删除当前挂单数据
			StayOrder.DellStay(StaySID ) ;			
			//销售金额计算
			UpViewData( );
		}

		#endregion

		/// <summary>
		/// 更新界面数据
		/// </summary>
		public void UpViewData()
		{ 
			// The list comes first because UpDetailData may move the selected row, and the side
			// panel must be built for the row it ends on.
			UpDetailData() ;
			UpSiderData() ; 
		}
		
		//明细界面数据更新
		private void UpDetailData()
		{
			m_DetailHandle.UpEntity();
			//商品明细控件 数据更新
			HtmlListData HtmlList = m_ViewFrom.GetHtmlList("DetailList") ;
			DetailEntityList Entity = m_DetailHandle.GetEntity() ;
			// Keeps the selection inside the rebuilt list: with 3 rows and row 3 selected it moves
			// to row 2, and an empty list gives -1.
			if ( Entity.size() <= m_SelectedRow )
			{ m_SelectedRow = Entity.size() - 1 ; }
			// The entity list is also sent on the Screen channel under ProdBuyList.
			MQBind.Send("Screen", "ProdBuyList", Entity);
			HtmlList.RefreshData() ; 
			HtmlList.SetItemFocused(m_SelectedRow) ;
		}

		//侧栏界面数据更新
		private void UpSiderData()
		{
			HtmlViewData HtmlView = m_ViewFrom.GetHtmlView("SiderView") ;
			HtmlView.BindData(m_DetailHandle.GetViewSiderData(m_SelectedRow)) ;
			HtmlView.RefreshData() ; 			
		}

		//添加物品
		void IProdDetailData .AddProdItem( ProdMeta Info, double Qty )
		{ 
			// The track widget returns the items to add; when it returns null, nothing is added.
			ProdList ProdList = m_TrackWidget.GetTrackProd(m_DetailHandle.GetDepNo(), Info, Qty) ;
			if ( ProdList == null ) return ;
			foreach ( ProdMeta ProdInfo in  ProdList.each( ) )
			{
				// Each returned item is added with its own WeighQty, not the Qty argument, and the
				// selection follows the value returned for the last item.
				m_SelectedRow = m_DetailHandle.AddProdItem( ProdInfo,ProdInfo.WeighQty) ;
			}
			m_SaleInter.UpViewData( );
		}
		//添加物品
		void IProdDetailData .AddProdItem( ProdMeta Info, ProdTastItemList Tast, double Qty ) 
		{ 
			ProdList ProdList = m_TrackWidget.GetTrackProd(m_DetailHandle.GetDepNo(), Info, Qty) ;
			if ( ProdList == null ) return ;
			foreach ( ProdMeta ProdInfo in  ProdList.each( ) )
			{
				m_SelectedRow = m_DetailHandle.AddProdItem( ProdInfo, Tast,ProdInfo.WeighQty ) ;
			}
			m_SaleInter.UpViewData( );
		}
		//添加物品
		void IProdDetailData .AddPackItem( PackInfoMeta Info, PackProdList Prod, double Qty ) 
		{ 
			// Tracking info for the pack is extended with a count of 1 before it is added; a false
			// result adds nothing.
			if ( ! m_TrackWidget.ExtendTrackInfo( m_DetailHandle.GetDepNo(), Prod , 1 ) )
				return ;
			m_SelectedRow = m_DetailHandle.AddPackItem( Info, Prod,Qty ) ;
			m_SaleInter.UpViewData( );
		}
	}
}
