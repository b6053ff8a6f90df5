/*
 * Field editor that edits a "key|value;key|value" string in a dialog holding a vertical list. The
 * constructor's callback sets up the list before any data is loaded. ShowEdit parses the string
 * into the list, shows the dialog, and rebuilds the string, returning null if the dialog is not
 * confirmed.
 */
using System;
using System.Windows.Forms;
using ModuBase;
using ModuControl;

namespace ModuViewBind
{
    // 参数编辑器：弹窗纵向表格编辑一组参数，值为 "键|值" 以分号连接（空值不记）
    public class ListParamView : IFieldEditor
    {
        private Action<VListViewData> m_Create;

        public ListParamView(Action<VListViewData> Create)
        {
            m_Create = Create;
        }

        public string ShowEdit(string Value)
        {
            VListViewData List = new VListViewData();
            m_Create(List);
            smap Data = new smap();
            // The key is the text before the first '|' and the value is everything after it, so
            // "b|x|y" maps b to "x|y". An item with no '|' starts the value at index 0.
            foreach (string Item in sys.separ(Value, ';')) Data.Add(sys.separ(Item, '|').GetTop(), sys.SubString(Item, Item.IndexOf('|') + 1));
            List.SetData(Data);
            using (DialogForm Dialog = new DialogForm("参数设置", 420, 420))
            {
                Dialog.AddView(List.GetControl());
                if (!Dialog.ShowWind(null)) return null;
            }
            vstring Result = new vstring();
            // Entries whose value is empty are dropped, so clearing a value removes its key from
            // the result.
            foreach (var Item in List.GetData(0).each()) if (Item.Value != "") Result.Add(Item.Key + "|" + Item.Value);
            return Result.ToStr(";");
        }

        public string GetText(string Value)
        {
            return Value;
        }
    }
}
