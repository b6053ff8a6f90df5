/*
 * Multi-select dialog over grouped items. GroupCheckedParam brings the data into one shape, a
 * category map plus flat rows with category, key and name columns, either from a BaseTreeData or
 * from an mmap of groups. GroupCheckedBox builds a CheckedEntityList of all rows and shows the
 * categories as a navigation list that filters the items. Clicking an item toggles it, and
 * GetChecked returns the keys of every checked item across all categories.
 */
using System.Windows.Forms;
using System.Collections.Generic;

using ModuBase;
using ModuConfig;

using ModuControl;
using TorteRia;
using ModuInterCard;
using ModuViewBox;
using ModuDevice;
using ModuHandleCard;

namespace DalsaRio
{
    public class GroupCheckedParam
    {
        public smap CateData;
        public vmap Data;

        /// <summary>
        /// Column names used to read the category, key and display name from each row of Data.
        /// </summary>
        public string CateKay = "Cate";
        public string Kay = "Kay";
        public string Name = "Name";

        public GroupCheckedParam()
        {

        }

        public GroupCheckedParam(BaseTreeData BaseTree)
        {
            CateKay = BaseTree.CateKay;
            CateData = BaseTree.CateData;
            Data = BaseTree.Data;
            Kay = BaseTree.Kay;
            Name = BaseTree.Name;
        }

        /// <summary>
        /// Field initializers run before this body, so the default column names Cate, Kay and Name
        /// are the ones used here.
        /// </summary>
        public GroupCheckedParam(mmap Data)
        {
            CateData = new smap();
            this.Data = new vmap();

            foreach (var Info in Data.each())
            {
                // Each group key serves as both the category key and its shown name.
                CateData.Add(Info.Key, Info.Key);
                vmap GroupList = Info.Value.ToVmap(Kay, Name);
                // Each row of the group gets an extension built from CateKay and the group key.
                // CheckedEntityList later reads this back through the CateKay column as CateNo.
                GroupList.AddExtend(new smap(CateKay, Info.Key, "", "", "", "", "", ""));
                this.Data.AddRange(GroupList);
            }
        }
    }

    public class GroupCheckedBox : BaseHtmlView
    {
        TouchHtmlView m_ViewFrom;

        GroupCheckedParam m_Param;
        CheckedEntityList m_Data;
        EntityMeta m_Entity;

        class EntityMeta : BaseMeta
        {
            public CheckedEntityList NavList
            {
                get;
                set;
            }

            public CheckedEntityList ItemList
            {
                get;
                set;
            }

            public EntityMeta()
            {
  

            }
        }

        public GroupCheckedBox(GroupCheckedParam Param)
        {
            m_Param = Param;
        }

        public GroupCheckedBox(BaseTreeData Data)
        {
            m_Param = new GroupCheckedParam(Data);
        }

        /// <summary>
        /// Valid only after InitControl, because m_Data is built in InitData.
        /// </summary>
        public vstring GetChecked()
        {
            return m_Data.Where(s => s.IsCheck).Tovstring(s => s.Key);
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "选择", OnConfirm);
            SetFromSize(660, 540);
            InitData();
            InitBind();
        }

        private void InitData()
        {
            m_Data = new CheckedEntityList(m_Param.Data, m_Param.CateKay, m_Param.Kay, m_Param.Name);

            m_Entity = new EntityMeta();
            m_Entity.NavList = new CheckedEntityList(m_Param.CateData);

            // Without categories every item is shown; otherwise the first category is checked and
            // only its items are listed.
            if (m_Entity.NavList.size() == 0)
            {
                m_Entity.ItemList = m_Data;
            }
            else
            {
                CheckedEntityMeta Nav = m_Entity.NavList.GetTop();
                Nav.IsCheck = true;
                m_Entity.ItemList = m_Data.Where<CheckedEntityList>(s => s.CateNo == Nav.Key);
            }
        }

        private void InitBind()
        {
            HtmlViewData HtmlView = m_ViewFrom.GetHtmlView();

            HtmlView.Event.AddClick("Nav", OnNavClick);
            HtmlView.Event.AddClick("Item", OnItemClick);

            HtmlView.BindData(m_Entity);

            AddViewFrom(m_ViewFrom);
        }

        private void OnNavClick(object ID, HtmlEventArgs Event)
        {
            // Marks the clicked category as the only active one and re-filters the items by its
            // key.
            m_Entity.NavList.SetActive(Event.Slot);
            m_Entity.ItemList = m_Data.Where<CheckedEntityList>(s => s.CateNo == Event.Slot);
            m_ViewFrom.RefreshData();
        }

        private void OnItemClick(object ID, HtmlEventArgs Event)
        {
            // Toggles in m_Data, the list GetChecked reads, so checks made under one category
            // still count after switching to another.
            m_Data.SetCheck(Event.Slot);
            m_ViewFrom.RefreshData();
        }

        private bool OnConfirm()
        {
            // Nothing to validate: any set of checks, including none, is accepted.
            return true;
        }
    }
}
