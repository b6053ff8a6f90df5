/*
 * Edits one sale line in a dialog, working on a private EntityMeta copy of the product's values so
 * that nothing reaches the product until Confirm. InitData fills the copy and works out from role
 * settings whether price and discount may be edited; InitBind wires the buttons and binds the
 * copy; InitWeigh starts a scale-polling timer for weighed sale items. Every change to price,
 * discount or count recomputes the line sum through UpItemSum. Confirm validates the copy, writes
 * it back into the ProdBuyMeta and sets its custom price, discount and float markers before
 * closing with true.
 */
using System;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuBase;
using ModuViewBox;
using ModuViewBind;
using TorteRia;
using ModuClientView;
using ModuClientControl;
using DalsaRio;

using ModuHandleDevice;
using ModuDevice;
using ModuHandleBase;
using ModuHandleBuy;

namespace CalreZa
{
    /// <summary>
    /// 销售商品编辑
    /// </summary>
    class SaleProdEdit : BaseHtmlView
    {
        TouchHtmlView m_ViewFrom;

        SyemOpera m_SyemOpera;
        ProdBuyMeta m_ProdInfo;
        EntityMeta m_Entity;

        /// <summary>
        /// Created only for weighed products, so it stays null otherwise; OnDispose checks for
        /// that.
        /// </summary>
        System.Windows.Forms.Timer m_WeighTime;

        //初始化界面
        public SaleProdEdit(ProdBuyMeta ProdInfo)
        {
            m_ProdInfo = ProdInfo;
        }

        //取得商品信息
        public ProdBuyMeta GetProdInfo()
        {
            return m_ProdInfo;
        }

        //初始化控件
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this);

            InitData();
            InitBind();
            InitWeigh();

            SetFromSize(400, 740);
            AddViewFrom(m_ViewFrom);
        }

        //初始化数据
        private void InitData()
        {
            m_SyemOpera = new SyemOpera(m_Connect);

            m_Entity = new EntityMeta();
            // Copies values rather than binding the product itself, so Close leaves the product
            // unchanged.
            m_Entity.SetValue(m_ProdInfo.GetValue());
            m_Entity.ProdInfo = m_ProdInfo;
            // Shares the product's taste list reference until OnEditTast replaces the entity's
            // reference; the product gets SetTast only on confirm.
            m_Entity.TastList = m_ProdInfo.TastList;

            m_Entity.IsEditPrice = IsEditPrice();
            m_Entity.IsEditDiscount = IsEditDiscount();
            m_Entity.IsWeigh = IsWeighProd();
        }

        //绑定控制器
        private void InitBind()
        {
            HtmlViewData HtmlView = m_ViewFrom.GetHtmlView();

            HtmlView.Event.AddClick("EditPrice", OnEditPrice);
            HtmlView.Event.AddClick("EditDiscount", OnEditDiscount);
            HtmlView.Event.AddClick("QuickDiscount", OnQuickDiscount);

            HtmlView.Event.AddClick("EditTast", OnEditTast);

            HtmlView.Event.AddClick("Sub", OnSub);
            HtmlView.Event.AddClick("Plus", OnPlus);
            HtmlView.Event.AddClick("EditCnt", OnEditCnt);

            HtmlView.Event.AddClick("Close", OnClose);
            HtmlView.Event.AddClick("Confirm", OnConfirm);

            HtmlView.BindData(m_Entity);
            AddViewFrom(m_ViewFrom);
        }

        //初始化称重
        private void InitWeigh()
        {
            // Non-weighed items get no timer, so their count changes only through the buttons and
            // the input box.
            if (!IsWeighProd()) return;
            m_WeighTime = new System.Windows.Forms.Timer();
            m_WeighTime.Tick += OnTimeTick;
            // Polls the scale five times a second on the UI thread.
            m_WeighTime.Interval = 200;
            m_WeighTime.Start();
        }

        //是否允许编辑价格
        private bool IsEditPrice()
        {
            // Price editing needs the role flag; an empty PriceEditProd then allows every product,
            // otherwise the product must be in the selection named by that key.
            if (!Config.Role.GetItemBool("PriceEditUse")) return false;

            var sKey = Config.Role.GetItem("PriceEditProd");

            if (sys.IsNullOrEmpty(sKey)) return true;

            var oSelectOpera = new ProdSelectOpera(m_Connect);
            if (!oSelectOpera.IsSelectExist(m_ProdInfo.ProdNo, sKey)) return false;

            return true;
        }

        //是否允许编辑折扣
        private bool IsEditDiscount()
        {
            if (!Config.Role.GetItemBool("DiscountUse")) return false;
            return true;
        }

        //检查是否为称重商品
        private bool IsWeighProd()
        {
            // Both conditions are needed: a weighed item that is not a Sale buy type is treated as
            // counted.
            if (m_ProdInfo.BuyType != ProdBuyType.Sale) return false;
            if (!m_ProdInfo.ProdItem.IsWeigh) return false;

            return true;
        }

        //校验称重数量
        private void OnTimeTick(object sender, EventArgs e)
        {
            var oData = ScaleFactory.GetData();

            if (oData == null) return;
            // A missing reading or zero weight keeps the last count instead of clearing it.
            if (oData.Weight == 0) return;

            // Net weight after packaging, e.g. scale 0.5 minus pack weight 0.02 gives a count of
            // 0.48.
            var dCnt = oData.Weight - m_ProdInfo.ProdItem.PackWeigh;

            // Skips the recompute and refresh when the count has not changed, so a steady reading
            // does not redraw every tick.
            if (sys.IsEqual(m_Entity.ItemCnt, dCnt)) return;

            // Keeps three decimals for the weighed count.
            m_Entity.ItemCnt = System.Math.Round(dCnt, 3);
            m_Entity.UpItemSum();

            m_ViewFrom.RefreshData();
        }

        //切换编辑价格
        private void OnEditPrice(string ID, HtmlEventArgs Event)
        {
            using (m_ViewFrom.NewFlyoutShow())
            {
                var oDialog = new NumInputBox("价格");
                // Accepts prices from 0 to 100000; cancelling returns before any change.
                oDialog.SetRange(0, 100000);

                if (!oDialog.ShowDialog(this, "价格修改"))
                {
                    return;
                }

                m_Entity.ItemPrice = oDialog.GetInput();
                m_Entity.UpItemSum();
            }
        }

        //切换编辑折扣
        private void OnEditDiscount(string ID, HtmlEventArgs Event)
        {
            using (m_ViewFrom.NewFlyoutShow())
            {
                var oDialog = new NumInputBox("折扣");
                // Discount is a percentage where 100 means full price, and the box allows up to
                // 200.
                oDialog.SetRange(0, 200);

                if (!oDialog.ShowDialog(this, "折扣修改"))
                {
                    return;
                }

                // The cast truncates, so an input of 85.7 becomes 85.
                m_Entity.Discount = (int)oDialog.GetInput();
                m_Entity.UpItemSum();
            }
        }

        //点击快捷折扣
        private void OnQuickDiscount(string ID, HtmlEventArgs Event)
        {
            // The quick discount value comes from the clicked slot and is not range-checked here;
            // VerifData checks the minimum on confirm.
            m_Entity.Discount = Event.Slot.ToInt();
            m_Entity.UpItemSum();
        }

        //批量编辑口味
        private void OnEditTast(string ID, HtmlEventArgs Event)
        {
            using (m_ViewFrom.NewFlyoutShow())
            {
                TastSelectView oView = new TastSelectView(m_ProdInfo.ProdItem);

                if (!oView.ShowDialog(this)) return;

                // Replaces the entity's list only when the dialog is accepted.
                m_Entity.TastList = oView.GetProdTast();
            }
        }

        //切换编辑数量
        private void OnEditCnt(string ID, HtmlEventArgs Event)
        {
            using (m_ViewFrom.NewFlyoutShow())
            {
                var oDialog = new NumInputBox("数量");
                oDialog.SetRange(0, 100000);

                if (!oDialog.ShowDialog(this, "数量修改")) return;

                m_Entity.ItemCnt = oDialog.GetInput();
                m_Entity.UpItemSum();
            }
        }

        //数量减一
        private void OnSub(string ID, HtmlEventArgs Event)
        {
            // Never lowers a count of 1 or less, but 1.5 becomes 0.5; the sum is recomputed either
            // way.
            if (m_Entity.ItemCnt > 1) m_Entity.ItemCnt--;

            m_Entity.UpItemSum();
        }

        //数量加一
        private void OnPlus(string ID, HtmlEventArgs Event)
        {
            m_Entity.ItemCnt++;
            m_Entity.UpItemSum();
        }

        //关闭编辑
        private void OnClose(string ID, HtmlEventArgs Event)
        {
            HideView(false);
        }

        //校验数据
        private bool VerifData()
        {
            // Only discounts under 100 are checked against the role minimum, so 150 passes; each
            // failure returns whatever ToastView.Show returns.
            if (m_Entity.Discount < 100 && m_Entity.Discount < Config.Role.GetItemInt("DiscountMin"))
            {
                return ToastView.Show(this, "超过最低折扣限制");
            }

            double dItemCnt = m_Entity.ItemCnt;
            if (dItemCnt < 0)
            {
                return ToastView.Show(this, "数量不能小于0！");
            }

            // A fractional count such as 2.5 is refused only for non-weighed items and only when
            // the SaleProdNum MustInt check is set.
            if (dItemCnt != (int)dItemCnt && !IsWeighProd())
            {
                if (m_SyemOpera.GetConfigCheck("SaleProdNum", "MustInt"))
                {
                    return ToastView.Show(this, "数量必须为整数！");
                }
            }

            return true;
        }

        //保存当前数据
        private void OnConfirm(string ID, HtmlEventArgs Event)
        {
            if (!VerifData()) return;
            
            // Writes the edited values back, then applies the taste list and count through the
            // product's own setters.
            m_ProdInfo.SetValue(m_Entity.GetValue());

            // A null list means no taste was ever loaded or chosen, so the product's tastes are
            // left alone.
            if (m_Entity.TastList != null)
            {
                m_ProdInfo.SetTast(m_Entity.TastList);
            }

            m_ProdInfo.SetItemCnt(m_Entity.ItemCnt);

            if (m_SyemOpera.GetConfigBool("SaleCustomPriceDiscount"))
            {
                if (!sys.IsEqual(m_ProdInfo.Price, m_ProdInfo.ItemPrice))
                {
                    // Records the price difference as a float, e.g. Price 20 and edited ItemPrice
                    // 18 gives 2.
                    m_ProdInfo.CustomFloat = m_ProdInfo.Price - m_ProdInfo.ItemPrice;
                }
            }

            // Any discount other than 100, above or below, is recorded as a custom discount.
            if (m_ProdInfo.Discount != 100)
            {
                m_ProdInfo.CustomDiscount = m_ProdInfo.Discount;
            }

            // Flags a custom price whenever ItemPrice differs from Price, whether or not the float
            // setting is on.
            if (!sys.IsEqual(m_ProdInfo.Price, m_ProdInfo.ItemPrice))
            {
                m_ProdInfo.CustomPrice = true;
            }

            HideView(true);
        }

        //释放控件
        protected override void OnDispose()
        {
            // Stops the scale polling when the dialog is released.
            if (m_WeighTime != null) m_WeighTime.Dispose();
        }

        //商品编辑实体
        private class EntityMeta : BaseMeta
        {
            public string ProdName { get; set; }//商品名称
            public double ItemCnt { get; set; }//商品数量
            public double ItemSum { get; set; }//合计价格
            public double ItemPrice { get; set; }//单价
            public int Discount { get; set; }//单品折扣
            public bool IsEditPrice { get; set; }//是否收银员可编辑价格
            public bool IsEditDiscount { get; set; }//是否收银员可编辑折扣
            public bool IsWeigh { get; set; }//商品为称重商品

            /// <summary>
            /// Kept so IsTast and UpItemSum can reach the product's item data and rounding.
            /// </summary>
            public ProdBuyMeta ProdInfo;

            public ProdTastItemList TastList;

            public bool IsTast
            {
                get
                {
                    // Shows the taste option only when the product item defines tastes.
                    return !sys.IsNullOrEmpty(ProdInfo.ProdItem.ProdTast);
                }
            }

            public string Tast
            {
                get
                {
                    // An empty string when no list is set, so the view has text to bind.
                    return TastList == null ? "" : TastList.GetTastName();
                }
            }

            //更新小计
            public void UpItemSum()
            {
                // Sum is price times count times discount percent, e.g. 12.5 × 2 × 90 / 100 =
                // 22.5, then rounded by the product's RoundAmt.
                ItemSum = ProdInfo.RoundAmt(ItemPrice * ItemCnt * Discount / 100);
            }
        }
    }
}
