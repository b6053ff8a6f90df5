/*
 * Shows a unit picker for a grid row and, once a unit is picked, returns the row with its values
 * worked out for that unit through ProdUnitOpera. Cancelling returns null.
 */
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;

namespace ModuServiceControl
{
    // 单位下拉：选单位后数量列按新单位换算
    public class UnitListPopup : ICellPopup
    {
        private ProdUnitOpera m_UnitOpera;
        private ProdUnitColumn m_Column;

        public UnitListPopup(ListViewData List, ConnectManag Connect, ProdUnitColumn Column)
        {
            m_UnitOpera = new ProdUnitOpera(Connect);
            m_Column = Column;
        }

        public smap ShowPopup(Control Owner, string Kay, smap Row)
        {
            using (PopupSelect Form = new PopupSelect("选择单位", ProdUnitOpera.GetProdUnitMap().ToVmap("Kay", "Name"), new smap("Name", "单位"), "Kay", false))
            {
                if (!Form.ShowWind()) return null;
                vmap Data = new vmap() { Row };
                // RestoreProdUnit runs on the row before ExtendProdUnit, and the row is the only
                // entry of Data, which ExtendProdUnit receives.
                m_UnitOpera.RestoreProdUnit(Row, m_Column);
                // The picked key is parsed as an integer and cast to ProdUnitType; Data[0], the
                // converted row, is what is returned.
                m_UnitOpera.ExtendProdUnit((ProdUnitType)Form.Value.GetTop().ToInt(), Row["ProdNo"], Data, m_Column);
                return Data[0];
            }
        }
    }
}
