/*
 * Adds product, quantity and an add button to a view, with the field keys suffixed by Kay so that
 * several widgets can share one form. Pressing the button looks the text up in the product list
 * and resolves the unit for the order unit type. It then passes the product number, unit and
 * quantity to the callback and clears both inputs.
 */
using ModuBase;
using ModuHandleBase;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;

namespace ModuServiceControl
{
    // 商品录入行：输入商品编号或名称与数量，按单据的单位回调
    public class ProdInputWidget
    {
        public delegate void DelegateProdInput(string ProdNo, ProdUnitType UnitType, double Qty);

        private BaseBox m_Box;
        private DelegateProdInput m_Input;
        private string m_Kay;
        /// <summary>
        /// Uses bill units until SetOrderUnit is called.
        /// </summary>
        private ProdUnitOrderType m_OrderType = ProdUnitOrderType.Bill;
        /// <summary>
        /// Starts empty, so nothing matches until SetProdList supplies products.
        /// </summary>
        private ProdList m_ProdList = new ProdList();

        // Kay 为录入字段键的后缀
        public ProdInputWidget(BaseBox Box, LayoutBind Bind, DelegateProdInput Input, string Kay)
        {
            m_Box = Box;
            m_Input = Input;
            m_Kay = Kay;
        }

        public void SetOrderUnit(ProdUnitOrderType Type)
        {
            m_OrderType = Type;
        }

        public void SetProdList(ProdList List)
        {
            m_ProdList = List;
        }

        public void AddView(ViewBind View)
        {
            View.AddField(new FieldEdit("商品录入", "InputProd" + m_Kay), new FieldEdit("数量", "InputQty" + m_Kay, FieldEdit.TextType.Numeric), new FieldButton("录入", "InputAdd" + m_Kay, OnInput));
        }

        private void OnInput(FieldEvent e)
        {
            string Text = e.Bind.GetFieldValue("InputProd" + m_Kay).Trim();
            double Qty = e.Bind.GetFieldValue("InputQty" + m_Kay).ToDouble();
            vmap List = m_ProdList.ToVmap();
            // An exact product number match wins. Otherwise the first product whose name contains
            // the text is used, and empty text is not used for the name search.
            smap Prod = List.Where(s => s["ProdNo"] == Text).GetTop() ?? List.Where(s => Text != "" && s["ProdName"].Contains(Text)).GetTop();
            // A missing product is reported before a missing or non-positive quantity.
            if (Prod == null || Qty <= 0)
            {
                ToastView.Show(m_Box, Prod == null ? "没有这个商品！" : "请输入数量！");
                return;
            }
            m_Input(Prod["ProdNo"], new ProdUnitOpera(m_Box.m_Connect).GetOrderUnit(m_OrderType, Prod["ProdNo"]), Qty);
            // The inputs are cleared only after the callback has run.
            e.Bind.SetData(new smap("InputProd" + m_Kay, "", "InputQty" + m_Kay, ""));
        }
    }
}
