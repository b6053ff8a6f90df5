/*
 * Asks for a quantity in a text box titled with the unit name for the row's product. It returns a
 * map holding only the column Kay with the typed text, or null when cancelled.
 */
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;

namespace ModuServiceControl
{
    // 数量输入：按行的单位输入数量
    public class UnitQtyPopup : ICellPopup
    {
        private ProdUnitOpera m_UnitOpera;

        public UnitQtyPopup(ConnectManag Connect)
        {
            m_UnitOpera = new ProdUnitOpera(Connect);
        }

        public smap ShowPopup(Control Owner, string Kay, smap Row)
        {
            string Unit = ProdUnitOpera.GetProdUnitMap()[sys._i(m_UnitOpera.GetUnitType(Row["ProdNo"], Row))];
            TextBox Edit = new TextBox() { Text = Row[Kay] };
            using (DialogForm Form = new DialogForm("数量（" + Unit + "）", 240, 60))
            {
                Form.AddView(Edit);
                // Confirm accepts only numeric text, so a non-numeric entry is never returned.
                Form.Confirm = () => sys.IsNumberic(Edit.Text);
                return Form.ShowWind(Owner) ? new smap(Kay, Edit.Text) : null;
            }
        }
    }
}
