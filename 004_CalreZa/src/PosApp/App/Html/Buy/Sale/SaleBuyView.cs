/*
 * Builds the sales cart screen: a touch frame holds a header widget above a group made of the cart
 * detail and pay widgets beside the product picker. All the widgets share one ProdBuyList, which
 * InitData passes to them each time the view is shown, so they all read and change the same cart.
 * Other sale parts reach the widgets only through the explicit Sale.ISaleBuyData methods, which
 * forward to the matching widget. GetDynamBundle exposes per-product sale counts taken from that
 * same list.
 */
using System;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuControl;
using ModuDevice;
using ModuViewBox;
using ModuViewBind;
using TorteRia;
using ModuClientView;
using ModuClientControl;
using ModuHandleBase;
using ModuHandleBuy;
using ModuInterBuy;
using NorleZo;

namespace CalreZa
{
    /// <summary>
    /// 销售购物车模块
    /// </summary>
    class SaleBuyView : BaseView,Sale.ISaleBuyData
    {
        //触屏框架
        TouchSimpHtml m_ViewFrom;

        //商品选择模块
        ProdSelectWidget m_ProdWidget;

        //头部信息模块
        Sale.SaleHeadWidget m_HeadWidget;

        //商品列表模块
        Sale.SaleDetailWidget m_DetailWidget;

        //商品支付模块
        Sale.SalePayWidget m_PayWidget;

        //购物车清单
        ProdBuyList m_ProdList = new ProdBuyList();

        //初始化控件
        public override void InitControl()
        {
            // The frame must exist before InitBind, because ProdSelectWidget takes it in its
            // constructor.
            m_ViewFrom = new TouchSimpHtml(this);
            m_ViewFrom.SetBackColor("#EDECF1");
            
            InitBind();

            AddViewFrom(m_ViewFrom);
        }

        //绑定控件
        private void InitBind()
        {
            // The detail widget is created first because the header and product widgets both take
            // it as a constructor argument.
            m_DetailWidget = new Sale.SaleDetailWidget(this);
            m_HeadWidget = new Sale.SaleHeadWidget(this, m_DetailWidget);
            m_PayWidget = new Sale.SalePayWidget(this);
            m_ProdWidget = new ProdSelectWidget(m_ViewFrom, this, m_DetailWidget);

            var oPane0 = new ViewBind();
            m_HeadWidget.AddViewBind(oPane0);

            var oPane1 = new ViewBind();
            // Detail and pay share one pane, so they sit together as one column of the group
            // below.
            m_DetailWidget.AddViewBind(oPane1);
            m_PayWidget.AddViewBind(oPane1);

            // The group field places the detail and pay pane beside the product picker, under the
            // header that oPane0 already holds.
            oPane0.AddGroupField(
                new ViewStyle("315,100%") { FillHeight = true, Margin = 0 },
                oPane1,
                m_ProdWidget.GetViewBind()
            );

            m_ViewFrom.SetPaneView(oPane0);
        }

        //初始化数据
        public void InitData() 
        {
            // The product widget is initialised without the cart; the other three get the shared
            // list so their views reflect the same items.
            m_ProdWidget.InitData();
            m_HeadWidget.InitData(m_ProdList);
            m_DetailWidget.InitData(m_ProdList);
            m_PayWidget.InitData(m_ProdList);
        }

        //外部功能接口
        TouchSimpHtml Sale.ISaleBuyData.GetViewFrom()
        {
            return m_ViewFrom;
        }

        //外部功能接口
        BaseView Sale.ISaleBuyData.GetBaseView()
        {
            return this;
        }

        //外部功能接口
        BuySeatMeta Sale.ISaleBuyData.GetSeatInfo()
        {
            return m_HeadWidget.GetSeatInfo();
        }

        //外部功能接口
        BuyUserMeta Sale.ISaleBuyData.GetUserInfo()
        {
            return m_HeadWidget.GetUserInfo();
        }

        //外部功能接口
        void Sale.ISaleBuyData.UpViewData()
        {
            // Only detail and pay are refreshed here; the header is not redrawn by this call.
            m_DetailWidget.UpViewData();
            m_PayWidget.UpViewData();
        }

        //外部功能接口
        IProdSelectData Sale.ISaleBuyData.GetProdSelect()
        {
            return m_ProdWidget;
        }

        //外部功能接口
        void Sale.ISaleBuyData.BuyPay()
        {
            m_PayWidget.BuyPay();
        }

        //外部功能接口
        void Sale.ISaleBuyData.Clear()
        {
            // The cart list is emptied first so that the detail and pay refreshes that follow show
            // an empty cart.
            m_ProdList.clear();
            m_HeadWidget.UserClear();
            m_DetailWidget.UpViewData();
            m_PayWidget.UpViewData();
        }

        //显示处理
        public override void OnShowView()
        {
            // The widgets are re-initialised on every show, not only once in InitControl.
            InitData();
        }

        //加载动态数据
        public override smap GetDynamBundle(string Type, smap Param)
        {
            // Only the "ProdList" type is answered; any other type returns null.
            if (Type == "ProdList") 
            {
                // Only sale lines with a positive count are kept. For example, two sale lines for
                // the same ProdNo with counts 2 and 3 form one group of that ProdNo, while a line
                // with count 0 is dropped.
                var oQuery = m_ProdList.Where(s => s.BuyType == ProdBuyType.Sale && s.ItemCnt > 0);
                return oQuery.GroupBy(s => s.ProdNo, s => s.ItemCnt).Tosmap(s => s, s => s.ToStr());
            }

            return null;
        }
    }
}
