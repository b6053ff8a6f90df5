/*
 * Shows the available discounts as a horizontal row of tiles and lets the user switch one on or
 * off. A DiscHandle over the shared BuyPayMoney supplies the tile data, and a click switches the
 * discount by its PrefNo and then asks the host to refresh.
 */
using ModuBase;
using ModuHandleMoney;
using ModuViewBind;
using TorteRia;

namespace DaltaTorPay
{
    internal class DiscWidget
    {
        private IPayWidgetData m_PayInter;
        private DiscHandle m_Handle;
        //--------------
        public DiscWidget(IPayWidgetData Inter, BuyPayMoney Money)
        {
            this.m_PayInter = Inter;
            this.m_Handle = new DiscHandle(Money);
        }
        //---------------------------
        public void AddViewBind(ViewBind View)
        {
            // The fixed height of 77 and the side margins of 10 frame the single tile row.
            View.AddField(new ViewStyle(77) { MarginTop = 0, MarginLeft = 10, MarginBottom = 0, MarginRight = 10 },
                new FieldHtmlTile("DiscView", OnDiscViewCreate));
        }
        //-------------------------------
        public void OnDiscViewCreate(string kay, HtmlTileData HtmlView)
        {
            // The tiles are laid out horizontally, each 120 wide.
            HtmlView.SetHorizontalLayout(120);
            HtmlView.Option.SetItemMargin(10, 0, 10, 10);
            HtmlView.SetCallItemClick(OnDiscItemClick);
            //-----------------
            HtmlView.BindData(this.m_Handle.GetViewData());
            //------------------
            HtmlView.SetTemplate(this.GetType().Assembly, "Widget.DiscView");
        }
        //------------------------------
        public void UpViewData()
        {
            HtmlTileData tHtmlView = this.m_PayInter.GetViewFrom().GetHtmlTile("DiscView");
            //---------------
            this.m_Handle.UpData();
            tHtmlView.RefreshData();
        }
        //-----------------------------------
        private void OnDiscItemClick(smap Info)
        {
            // The clicked tile's PrefNo selects the discount to switch; the host refresh then
            // updates totals and the other widgets.
            this.m_Handle.SwitchDisc(Info["PrefNo"]);
            this.m_PayInter.UpViewData();
        }
    }
}
