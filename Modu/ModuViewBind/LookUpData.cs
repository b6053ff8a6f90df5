/*
 * Data source for a lookup drop-down: the row data, the column holding the stored value, the
 * column shown as the name, and the columns listed in the drop-down.
 */
using ModuBase;

namespace ModuViewBind
{
    // 下拉查找数据：FieldComboLook 的数据源
    public class LookUpData
    {
        public vmap Data;          //行数据
        public string KayField;    //值列
        public string NameField;   //显示列
        public smap Column;        //下拉显示的列

        public LookUpData(vmap Data, string KayField, string NameField, smap Column)
        {
            this.Data = Data;
            this.KayField = KayField;
            this.NameField = NameField;
            this.Column = Column;
        }
    }
}
