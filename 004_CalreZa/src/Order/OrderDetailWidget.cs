/*
 * Drives the order detail screen: a navigation bar bound to a NavEntityMeta and a scrolling list
 * bound to a DetailEntityList. AddViewBind registers both views, and their create callbacks load
 * templates from this assembly and bind the shared data objects. UpDetailView rebuilds both
 * objects from one order's master, products, gifts and payments, then rebinds and refreshes the
 * list. For a PreMasterMeta it also starts a gallery image load, with this class answering the
 * IGalleryLoadImg callbacks that give each entry's file name and store the loaded image on it.
 */
using ModuBase;
using ModuClientView;
using ModuHandleBase;
using ModuHandleBuy;
using ModuViewBind;
using TorteRia;
using TorteRia.Extend;
using ModuConfig;
using System.Drawing;
using ModuHandlePay;
using ModuHandleGive;
using ModuData;
using NorleZo;

namespace CalreZa.Order
{
    //订单详情列表构建器
    class OrderDetailWidget : IGalleryLoadImg
    {
        IDetailData m_Inter;
        ConnectManag m_Connect;
        TouchSimpHandle m_ViewFrom;
        GalleryOpera m_Gallery;
        NavEntityMeta m_NavEntity = NavEntityMeta.CreateEntity();
        DetailEntityList m_DetailEntity = new DetailEntityList();

        //构造函数
        public OrderDetailWidget(TouchSimpHandle ViewFrom, ConnectManag Connect)
        {
            m_ViewFrom = ViewFrom;
            m_Gallery = new GalleryOpera(Connect);
            // Images are requested at 80 by 80.
            m_Gallery.SetImgSize(80, 80);
        }

        //添加绑定项
        public void AddViewBind(ViewBind View)
        {
            // The navigation bar gets a fixed height of 50; the detail list below fills the
            // remaining height.
            View.AddField(new ViewStyle(50)
            {
                Margin = 0
            },
                    new FieldHtmlView("NavView", OnCreateNavView)
                    );

            View.AddField(new ViewStyle
            {
                FillHeight = true,
                Margin = 0
            },
                    new FieldHtmlList("DetailList", OnCreateDetailList)
                    );
        }

        //实现事件

        private void OnCreateNavView(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("Nav", OnNavSwitch);
            HtmlView.SetTemplate(this.GetType().Assembly, "OrderDetailView.NavView");
            HtmlView.BindData(m_NavEntity);
        }

        private void OnNavSwitch(string ID, HtmlEventArgs Event)
        {
            // The clicked tab's slot is used as a Type value to focus the matching entry in the
            // detail list.
            m_ViewFrom.GetHtmlList("DetailList").SetItemFocused("Type", Event.Slot);
        }

        private void OnCreateDetailList(string Kay, HtmlListData HtmlList)
        {
            HtmlList.SetTemplate(this.GetType().Assembly, "OrderDetailView.DetailList");
            HtmlList.Template.SetItemTemplate(OnDetailTemplate);
            HtmlList.BindData(m_DetailEntity);
        }

        private string OnDetailTemplate(int Row, BaseMeta Meta)
        {
            // Picks a per-entry template from the section kind, e.g. DetailItemType.Pay becomes
            // "pay".
            return (Meta as DetailEntityMeta).Type.ToString().ToLower();
        }

        //获取订单字段
        smap GetPreColumn()
        {
            // Keys are field names in the pre-order's value map and values are the labels shown;
            // AddOrder skips fields whose value is empty.
            smap Result = new smap();
            Result.Add("ShopNo", "预订门店");
            Result.Add("SourceName", "订单来源");
            Result.Add("ChieNo", "大客户挂账");
            Result.Add("SeatNo", "台位");
            Result.Add("DaySeq", "取餐号");
            Result.Add("MealNum", "就餐人数");
            Result.Add("MealType", "就餐方式");
            Result.Add("UserName", "顾客姓名");
            Result.Add("UserMobile", "顾客电话");
            Result.Add("UserFetchName", "收货人姓名");
            Result.Add("UserFetchMobile", "收货人电话");
            Result.Add("OptTime", "下单时间");
            Result.Add("UserFinTime", "提货时间");
            Result.Add("FinTime", "实际提货时间");
            Result.Add("FinShopNo", "提货门店");
            Result.Add("UserDeliver", "送货方式");
            Result.Add("UserAddress", "送货地址");
            Result.Add("DeliverFee", "配送费用");
            Result.Add("DeliveryState", "配送状态");
            Result.Add("UserMemoStr", "用户备注");
            Result.Add("MakeType", "生产方式");
            Result.Add("MakeShopNo", "生产门店");
            return Result;
        }

        //加载订单详情
        public void UpDetailView(BuyMasterMeta Master, BaseMetaList<BuyDetailMeta> Detail, GiveDetailList GiveList, PayList PayList)
        {
            // Both objects are the ones bound to the views, so they are cleared and refilled in
            // place rather than replaced.
            m_DetailEntity.clear();
            m_NavEntity.ItemList.clear();
         
            if (Master is PreMasterMeta)
            {
                m_DetailEntity.AddStep(Master as PreMasterMeta);
                // Loading starts once the step entry exists, since that entry carries UserImg.
                m_Gallery.AsyncLoad(m_DetailEntity, this);
            }

            // Products are added even when Detail is empty; gifts and payments only when they have
            // entries.
            m_DetailEntity.AddProd(Detail);
            m_NavEntity.AddProd();

            if (GiveList.size() > 0)
            {
                m_DetailEntity.AddGive(GiveList);
                m_NavEntity.AddGive();
            }

            if (PayList.size() > 0)
            {
                m_DetailEntity.AddPay(PayList);
                m_NavEntity.AddPay();
            }

            if (Master is PreMasterMeta)
            {
                m_DetailEntity.AddOrder(Master, GetPreColumn());
            }

            // The order tab is appended for every master, while the order section above is added
            // only for a PreMasterMeta.
            m_NavEntity.AddOrder();
            m_ViewFrom.GetHtmlList("DetailList").BindData(m_DetailEntity);
            m_ViewFrom.GetHtmlList("DetailList").RefreshData();
        }

        /// <summary>
        /// Returns the entry's UserImg, which AddStep fills from the pre-order.
        /// </summary>
        string IGalleryLoadImg.GetFileName(BaseMeta Item)
        {
            return (Item as DetailEntityMeta).UserImg;
        }
        void IGalleryLoadImg.SetImg(BaseMeta Item, Image Img)
        {
            (Item as DetailEntityMeta).GalleryImg = Img;
        }

    }
}
