/*
 * Hooks for product batch tracking. GetTrackProd returns a one-item list holding a new product
 * built from the given one, with WeighBox copied and WeighQty set to the quantity. The
 * ExtendTrackInfo overloads accept without asking.
 */
using ModuBase;
using ModuClientView;
using ModuHandleBase;
using ModuHandleBuy;

namespace ModuClientControl
{
    // 商品批次（追溯）：加入的商品按数量成行交回（WeighQty 为该行数量）；批次由扫追溯码带入（ProdSearchOpera.FindTrackCode），此处无须另问
    public class ProdTrackWidget
    {
        private IBaseHtmlInfo m_View;

        public ProdTrackWidget(IBaseHtmlInfo View)
        {
            m_View = View;
        }

        // 取消为 null
        public ProdList GetTrackProd(string DepNo, ProdMeta Prod, double Qty)
        {
            // The quantity is set on a new object built from Prod's values, not on Prod itself.
            ProdMeta Item = new ProdMeta(Prod.GetValue());
            Item.WeighBox = Prod.WeighBox;
            Item.WeighQty = Qty;
            ProdList List = new ProdList();
            List.Add(Item);
            return List;
        }

        public bool ExtendTrackInfo(string DepNo, PackProdList Prod, int Mode)
        {
            return true;
        }

        public bool ExtendTrackInfo(PackProdList Prod, int Mode)
        {
            return true;
        }

        public bool ExtendTrackInfo(ref ProdMeta Prod, int Mode)
        {
            // Only this overload can refuse, and only when Prod is null.
            return Prod != null;
        }

        public bool ExtendTrackInfo(string DepNo, BuyDetailList Detail)
        {
            return true;
        }
    }
}
