/*
 * Shared list editing for design sub-items held in m_MetaList, where rows are matched to items by
 * PID. Subclasses supply the edit dialog (ShowBox) and the list view, and must set m_MetaList
 * before any handler or UpList runs.
 */
using ModuBase;
using ModuControl;
using ModuViewBind;

namespace ModuServiceHtmlChart.Handle
{
    abstract class HandleBase<TMeta> where TMeta:BaseMeta, new()
    {
        protected BaseMetaList<TMeta> m_MetaList;

        abstract protected bool ShowBox(TMeta Item);

        abstract protected ListViewData GetListView();

        protected void OnListAdd(FieldEvent e)
        {
            // The new item gets a fresh PID before the dialog; if ShowBox returns false, the item
            // is dropped and the list stays unchanged.
            var item = new TMeta();
            item.SetValue(new smap("PID", sys.GetPID()));
            if (!ShowBox(item))
                return;

            this.m_MetaList.Add(item);
            this.UpList();
        }

        protected void OnListEdit(string Kay, smap Info, int RowHandle)
        {
            // The item is found by the row's PID, and an unknown PID is ignored. An edit changes
            // the item itself, then only that row is redrawn.
            var item = this.m_MetaList.FilterKay("PID", Info["PID"]).GetTop();
            if (item == null)
                return;

            if (!ShowBox(item))
                return;

            this.GetListView().SetRowData(RowHandle, item.GetValue());
        }

        protected void OnListDel(string Kay, smap Info, int RowHandle)
        {
            // Every entry with that PID is removed before the whole list is reloaded.
            this.m_MetaList.RemoveFilter("PID", Info["PID"]);
            this.UpList();
        }

        public void UpList()
        {
            GetListView().SetData(m_MetaList.ToVmap());
        }
    }
}
