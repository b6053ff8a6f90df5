/*
 * Footer sum that converts the quantity column to base units and then totals it.
 */
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;

namespace ModuServiceControl
{
    // 合计栏：数量列折成基本单位的合计
    public class ProdWeightWidget : IFooterSum
    {
        private ProdUnitOpera m_UnitOpera;
        private ProdUnitColumn m_Column;
        private string m_QtyKay;

        public ProdWeightWidget(ConnectManag Connect, ProdUnitColumn Column, string QtyKay)
        {
            m_UnitOpera = new ProdUnitOpera(Connect);
            m_Column = Column;
            m_QtyKay = QtyKay;
        }

        public string GetSum(vmap Data)
        {
            // Conversion runs first, so the total is in base units.
            m_UnitOpera.RestoreProdUnit(Data, m_Column);
            return "合计(基本单位): " + Data.GetSum(m_QtyKay).ToStr();
        }
    }
}
