/*
 * Runs the checkout and pre-order flows for the sale's item list. Both flows first stop on an
 * empty list, fill in missing warehouses, and refuse to go on while orders wait to sync or the
 * shift is no longer active; checkout also checks product tracking. Each then opens a pay dialog
 * whose confirm callback locks the shift, adds seat data, verifies the order and saves it. The
 * sale is cleared through ISaleBuyData only when the outer dialog returns true.
 */
using System.Data;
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
using ModuHandleBase;
using ModuViewBind;
using ModuHandleCorp;
using ModuMQ;
using NorleZo;
using DaltaTorPay;
using DaltaTorCard;

namespace CalreZa.Sale
{  /*销售云端*/
	/// <summary>
	/// 订单操作 
	/// </summary>
	class SaleOrderHandle
	{
		BaseView m_BaseView ;
		ISaleBuyData m_Inter ;
		/// <summary>
		/// Set through InitData before any flow runs; the flows read it, and VerifDepNo writes into
		/// its rows.
		/// </summary>
		ProdBuyList m_ProdList ; 
		BuyOpera m_BuyOpera ;
		ShiftBuyOpera m_ShiftOpera ;

		public SaleOrderHandle(ISaleBuyData Inter, ConnectManag Connect) 
		{
			m_BaseView = Inter.GetBaseView( ) ;
			m_Inter = Inter ;
			m_BuyOpera = new BuyOpera(Connect);
			m_ShiftOpera = new ShiftBuyOpera(Connect) ;
		}

		public void InitData( ProdBuyList ProdList ) 
		{ 
			m_ProdList = ProdList ; 
		}

		//验证仓库
		private bool VerifDepNo() 
		{
			// Rows with an empty DepNo get the shop's default sale warehouse. For example, if two
			// of three rows are empty, both take that DepNo; if none are empty, no lookup is made.
			BaseMetaList<ProdBuyMeta> DepEmpty = m_ProdList.Where( s => s.DepNo == "" ) ;
			if ( DepEmpty.size() == 0 ) return true ;
			
			string DepNo = m_BuyOpera.GetSaleDepNo(Config.ShopNo ) ;
			// Without a default warehouse the flow stops with a toast, and no row is changed.
			if ( DepNo == "" )
			{  
				ToastView.Show(m_BaseView, "未设置默认仓库！");
				return false ;
			}
			foreach ( ProdBuyMeta Prod in DepEmpty.each() )
			{  Prod.DepNo = DepNo ; }
			return true ;
		}
		
		//验证支付
		private bool VerifBuyPay() 
		{
			if ( BaseOrder<SaleMasterMeta, BuyDetailMeta>.IsSynchWait(  ) ) 
				return ToastView.Show(m_BaseView, "后台有待同步订单,请稍后再试！");	
			if ( !m_ShiftOpera.VerifActivityShift(Config.ShopNo, Config.ShiftSID) ) 
				return ToastView.Show(m_BaseView, "当前班次已交接,请重新登录！");
			return true ;
		}

		//验证物品追溯
		private bool VerifTrack()
		{
			string Err ;
			// Err holds the message from the tracking check and is shown as it is.
			if ( ! m_BuyOpera.VerifProdTrack(Config.ShopNo, m_ProdList, out Err) )
				return ToastView.Show(m_BaseView, Err );
			return true ;
		}

		/// <summary>
		/// 销售支付
		/// </summary>
		public void BuyPay() 
		{
			if ( m_ProdList.size() == 0 ) return ;
			if ( ! VerifDepNo() ) return ;
			if ( ! VerifBuyPay() ) return ;
			if ( ! VerifTrack() ) return ;

			// OnSaleConfirm runs from inside the pay dialog; the sale is cleared only when the
			// dialog reports success.
			PaySaleView payView = new PaySaleView(OnSaleConfirm,m_ProdList );
			payView.SetBuyUser(m_Inter.GetUserInfo() );
			if ( ! payView.ShowDialog(m_BaseView) )
				return ;
			m_Inter.Clear( );
		}

		//保存订单
		private bool OnSaleConfirm(SaleInfoMeta SaleInfo, out string Err )
		{
			BuySaleOrder BuyOrder = new BuySaleOrder(m_BaseView.m_Connect);
			// The shift is locked before anything is verified or saved, and its Err is passed back
			// unchanged.
			if (! m_ShiftOpera.ShiftLock(Config.ShopNo, Config.ShiftSID, out Err) ) return false ;
			BuySeatMeta SeatInfo = m_Inter.GetSeatInfo() ;
			// Seat data is copied into the sale only when seat info exists.
			if ( SeatInfo!= null )
				SaleInfo.SetValue(SeatInfo) ;
			// Verification errors come back in Err, while a failed save sets its own message.
			if ( ! BuyOrder.VerifOrder(Config.ShopNo, SaleInfo, out Err) ) return false ;
			//连接后台
			if ( ! BuyOrder.SaveOrderSynch(Config.ShopNo, SaleInfo ) ) 
			{ Err = "保存订单失败！" ; return false ; }
			return true  ;			
		}

		/// <summary>
		/// 预订 确定保存
		/// </summary>
		public void BuyPre() 
		{
			if ( m_ProdList.size() == 0 ) return ;
			if ( ! VerifDepNo() ) return ;
			// Unlike BuyPay, no tracking check is made before a pre-order.
			if ( ! VerifBuyPay() ) return ;
			
			PreInfoView preView = new PreInfoView(m_ProdList, OnPrePay );
			if ( ! preView.ShowDialog(m_BaseView, "预订信息") )
				return ;
			m_Inter.Clear( );
		}

		//预订支付
		private bool OnPrePay(PreUserMeta UserInfo ) 
		{
			PayPreView payView = new PayPreView(OnPreConfirm, UserInfo, m_ProdList ) ;
			//预订时显示使用积分数
			payView.SetBuyUser(m_Inter.GetUserInfo() );
			// Returns the pay dialog's result to the pre-order view that called this.
			return payView.ShowDialog(m_BaseView ) ;
		}

		private bool OnPreConfirm(PreInfoMeta PreInfo, out string Err )
		{
			// Same order of steps as OnSaleConfirm: shift lock, seat data, verify, save.
			if (! m_ShiftOpera.ShiftLock(Config.ShopNo, Config.ShiftSID, out Err) ) return false ;
			BuySeatMeta SeatInfo = m_Inter.GetSeatInfo() ;
			if ( SeatInfo != null )
				PreInfo.SetValue(SeatInfo) ;

			BuyPreOrder PreOrder = new BuyPreOrder(m_BaseView.m_Connect ) ;
			if ( ! PreOrder.VerifOrder( Config.ShopNo, PreInfo, out Err) ) return false ;
			if ( ! PreOrder.SaveOrderSynch(Config.ShopNo, PreInfo) )
			{Err = "保存订单失败！" ; return false ;}
			
			return true ;
		}
	}
}
