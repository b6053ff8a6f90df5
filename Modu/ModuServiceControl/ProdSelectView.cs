/*
 * Multi-check picker over products, narrowed by a ProdSelectRange.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuServiceControl
{
    // 商品选择
    public class ProdSelectView : CheckSelectView
    {
        private ConnectManag m_Connect;
        private ProdSelectRange m_Range;

        public ProdSelectView(ConnectManag Connect, ProdSelectRange Range) : base("选择商品", new smap("ProdNo", "商品编号", "ProdName", "商品名称"))
        {
            m_Connect = Connect;
            m_Range = Range;
        }

        protected override vmap LoadData()
        {
            vmap Data = new ProdOpera(m_Connect).GetProdList().ToVmap();
            // Any range other than Prod drops products whose State is 0, and these ranges all
            // filter the same way.
            return m_Range == ProdSelectRange.Prod ? Data : Data.Where(s => s["State"] != "0");
        }
    }
}
