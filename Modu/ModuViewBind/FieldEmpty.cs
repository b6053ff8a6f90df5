/*
 * Placeholder field: an empty Panel that fills a layout cell and, as NoData, gives no value.
 */
using System.Windows.Forms;

namespace ModuViewBind
{
    // 空白占位
    public class FieldEmpty : FieldBind
    {
        public FieldEmpty()
        {
            NoData = true;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            return new Panel();
        }
    }
}
