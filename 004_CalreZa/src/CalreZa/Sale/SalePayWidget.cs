/*
 * Shows the pay bar with its pre-order and pay buttons. InitData gives both handles the same item
 * list, so the figures shown and the order placed come from one list. UpViewData rebinds the bar
 * from SalePayHandle after the list changes.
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
using ModuClientControl;
using ModuViewBind;
using NorleZo;
using CalreZa.Order;

namespace CalreZa.Sale
{  /*销售云端*/
	/// <summary>
	/// 商品支付控件
	/// </summary>
	class SalePayWidget
	{
		TouchSimpHtml m_ViewFrom ;

		SalePayHandle m_PayHandle ;
		SaleOrderHandle m_OrderHandle ;

		ISaleBuyData m_SaleInter ;
		public SalePayWidget(ISaleBuyData Inter  ) 
		{
			m_SaleInter = Inter ;
			m_ViewFrom = Inter.GetViewFrom();			
			m_PayHandle = new SalePayHandle(Inter.GetBaseView().m_Connect);
			m_OrderHandle = new SaleOrderHandle(Inter, Inter.GetBaseView().m_Connect ) ;
		}

		public void InitData( ProdBuyList ProdList ) { m_PayHandle.InitData( ProdList ) ; m_OrderHandle.InitData( ProdList ) ; }

		public void AddViewBind( ViewBind View) 
		{
			View.AddField(new ViewStyle(80) { Margin = 0 },
				new FieldHtmlView("PayView",OnPayViewCreate ) ) ;
		}

		//绑定前端及数据
		public void OnPayViewCreate( string kay, HtmlViewData HtmlView ) 
		{
			HtmlView.Event.AddClick("BuyPre",OnBuyPreClick);
			HtmlView.Event.AddClick("BuyPay",OnBuyPayClick) ;
			HtmlView.BindData(m_PayHandle.GetViewData()) ;
		}

		//预订按钮
		private void OnBuyPreClick(string ID, HtmlEventArgs Event )
		{
			// PreOrder is the PreType SalePayHandle.GetViewData sets for an empty list; that slot
			// switches to the pre-order view, and any other slot starts a pre-order of the current
			// list.
			if ( Event.Slot == "PreOrder") 
			{ m_SaleInter.GetBaseView().ShowSwitch(new PreOrderView()) ; }
			else 
			{ m_OrderHandle.BuyPre() ; }
		}

		//支付按钮
		private void OnBuyPayClick(string ID, HtmlEventArgs Event )
		{ m_OrderHandle.BuyPay() ; }

		
		//销售支付入口
		public void BuyPay( ){ m_OrderHandle.BuyPay() ;}
		//更新界面数据
		public void UpViewData() 
		{
			HtmlViewData HtmlView = m_ViewFrom.GetHtmlView("PayView") ;
			HtmlView.BindData(m_PayHandle.GetViewData()) ;
		}		
	}
}
