/*
 * Builds the pay bar's figures from the sale's item list, using the rounding type and the
 * item-count mode read once when the handle is created.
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
using ModuHandleBase;
//支付处理
namespace CalreZa.Sale
{  /*销售支付*/
	class SalePayHandle
	{
		SyemOpera m_SyemOpera ;
		ProdBuyList m_ProdList ; 

		SaleRoundTyep m_RoundTyep = SaleRoundTyep.None ;
		int m_ProdSumType = 0 ;
		public SalePayHandle(ConnectManag Connect) 
		{
			m_SyemOpera = new SyemOpera(Connect) ;
			m_RoundTyep = new BuyOpera(Connect).GetRoundTyep();
			m_ProdSumType = m_SyemOpera.GetShopConfigInt(Config.ShopNo, "SaleProdSumType") ;
		}

		public void InitData( ProdBuyList ProdList ) 
		{ 
			m_ProdList = ProdList ; 
		}

		//支付界面 数据绑定
		public PayEntityMeta GetViewData() 
		{
			PayEntityMeta info = new PayEntityMeta( ) ;
			// An unset or empty list shows zeros and the pickup label with the PreOrder type.
			if ( m_ProdList == null || m_ProdList.size() == 0 )
			{ 
				info.ProdTotal = "0";
				info.BuyPay = "0";
				info.BuyPre = "提货" ;
				info.PreType = "PreOrder" ;
				return info ;
			} 

			// Mode 0 sums quantities to one decimal; any other mode counts distinct ProdNo, so two
			// rows of one product and one row of another give 2.
			if ( m_ProdSumType == 0 )
			{ info.ProdTotal = m_ProdList.GetSumNum().d(1);}
			else 
			{ info.ProdTotal = m_ProdList.Distinct(s=>s.ProdNo).size().ToStr( ); }

			// The amount is summed with the shop's rounding type and then formatted by sys._2d.
			info.BuyPay = sys._2d(m_ProdList.GetSumAmt(m_RoundTyep));

			info.BuyPre = "预订" ;
			info.PreType = "PrePay" ;
			return info ;
		}

	}
}
