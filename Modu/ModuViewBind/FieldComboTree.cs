/*
 * Drop-down field whose options form a tree. Table rows are listed depth-first under their parent
 * key, each level is indented by one more ideographic space, and the text is the Column values
 * joined by a space.
 */
using ModuBase;
using ModuBind;

namespace ModuViewBind
{
    // 树形下拉：选项按上级键排成树，名称按层级缩进
    public class FieldComboTree : FieldComboBox
    {
        public FieldComboTree(string Name, string Kay, TableBind Table, smap Column) : base(Name, Kay, GetItems(Table, Column))
        {
        }

        private static smap GetItems(TableBind Table, smap Column)
        {
            vmap Data = Table.GetData();
            smap Items = new smap();
            AddItems(Items, Data, Data.Tosmap(Table.Kay, Table.Kay), Table, Column, "", "");
            return Items;
        }

        // 加入上级为 Parent 的行及其下级；上级不存在的行视为顶层
        private static void AddItems(smap Items, vmap Data, smap Kays, TableBind Table, smap Column, string Parent, string Indent)
        {
            foreach (smap Row in Data.each())
            {
                string Kay = Row[Table.Kay], Up = Row[Table.ParentKay];
                // A row that points at itself or at a missing parent becomes top level. For
                // example, a row whose parent 99 is not in the table is listed at the root.
                if (Up == Kay || !Kays.find(Up)) Up = "";
                // The find check keeps a key from being added twice.
                if (Up != Parent || Items.find(Kay)) continue;
                Items.Add(Kay, Indent + Column.GetKay().Tosmap(s => s, s => Row[s]).GetValue().ToStr(" "));
                AddItems(Items, Data, Kays, Table, Column, Kay, Indent + "　");
            }
        }
    }
}
