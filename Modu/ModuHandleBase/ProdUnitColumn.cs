/*
 * Holds quantity column names split from a comma list; "Qty,GiftQty" gives two columns to scale.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 随单位换算的数量列
    public class ProdUnitColumn
    {
        private vstring m_Column;

        public ProdUnitColumn(string Column)
        {
            m_Column = sys.separ(Column, ',');
        }

        public vstring GetColumn()
        {
            return m_Column;
        }
    }
}
