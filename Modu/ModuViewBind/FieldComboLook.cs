/*
 * Drop-down field whose options come from a LookUpData table. Each row gives its key from
 * KayField. Its text is the NameField value when Column is empty; otherwise it is the values of
 * Column's keys joined by two spaces. The second constructor first builds the LookUpData from raw
 * rows.
 */
using System;
using ModuBase;

namespace ModuViewBind
{
    // 查找下拉：选项来自 LookUpData，显示各列
    public class FieldComboLook : FieldComboBox
    {
        public FieldComboLook(string Name, string Kay, LookUpData Data, Action<FieldEvent, string> Changed = null) : base(Name, Kay, GetItems(Data), Changed)
        {
        }

        public FieldComboLook(string Name, string Kay, vmap Data, string KayField, string NameField, smap Column, Action<FieldEvent, string> Changed)
            : this(Name, Kay, new LookUpData(Data, KayField, NameField, Column), Changed)
        {
        }

        private static smap GetItems(LookUpData Data)
        {
            smap Items = new smap();
            foreach (smap Row in Data.Data.each())
            {
                // For example, Column keys code and name with the row code=A1, name=Bolt give "A1
                // Bolt".
                string Text = Data.Column.size() == 0 ? Row[Data.NameField] : Data.Column.GetKay().Tosmap(s => s, s => Row[s]).GetValue().ToStr("  ");
                Items.Add(Row[Data.KayField], Text);
            }
            return Items;
        }
    }
}
