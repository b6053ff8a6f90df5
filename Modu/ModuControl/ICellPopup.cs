using System.Windows.Forms;
using ModuBase;

namespace ModuControl
{
    // 单元格弹出编辑器（UnitListPopup、UnitQtyPopup）
    public interface ICellPopup
    {
        // 编辑行 Row 的 Kay 列，确定返回要改的列值，取消返回 null
        smap ShowPopup(Control Owner, string Kay, smap Row);
    }
}
