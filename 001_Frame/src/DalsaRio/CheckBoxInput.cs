/*
 * Selection helpers for touch dialogs. CheckedEntityList turns an smap or vmap into keyed entries
 * with a check flag and offers both single-choice operations (SetActive, GetActive) and a toggle
 * operation (SetCheck). SelectBox shows an smap as a popup list, closes as soon as an item is
 * clicked, and stores its key for GetSelect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ModuBase;
using ModuConfig;

using ModuViewBox;
using TorteRia;
using ModuControl;

namespace DalsaRio
{
    /// <summary>
    /// One selectable entry: CateNo links it to a category, Key identifies it, and Value is the
    /// shown text.
    /// </summary>
    class CheckedEntityMeta : BaseMeta
    {
        public string CateNo
        {
            get;
            set;
        }

        public string Key
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        public bool IsCheck
        {
            get;
            set;
        }
    }

    class CheckedEntityList : BaseMetaList<CheckedEntityMeta>
    {
        public CheckedEntityList()
        {

        }

        /// <summary>
        /// Each map pair becomes an entry with Key from the pair's key and Value from the pair's
        /// value; CateNo stays unset.
        /// </summary>
        public CheckedEntityList(smap Data)
        {
            foreach (var Info in Data.each())
            {
                Add(new CheckedEntityMeta() { Key = Info.Key, Value = Info.Value });
            }
        }

        /// <summary>
        /// Reads each row's category, key and display text through the given column names, so
        /// callers choose which fields map to CateNo, Key and Value.
        /// </summary>
        public CheckedEntityList(vmap Data, string CateKay, string Key, string Name)
        {
            foreach (var Meta in Data.each())
            {
                Add(new CheckedEntityMeta() { CateNo = Meta[CateKay], Key = Meta[Key], Value = Meta[Name] });
            }
        }

        /// <summary>
        /// Radio-style: after the call, only entries whose Key equals the argument are checked, and
        /// an unknown key clears them all.
        /// </summary>
        public void SetActive(string Key)
        {
            foreach (CheckedEntityMeta Entity in each())
            {
                if (Entity.Key == Key)
                {
                    Entity.IsCheck = true;
                }
                else
                {
                    Entity.IsCheck = false;
                }
            }
        }

        /// <summary>
        /// Returns the first checked key, or an empty string when none is checked.
        /// </summary>
        public string GetActive()
        {
            foreach (CheckedEntityMeta Entity in each())
            {
                if (Entity.IsCheck) return Entity.Key;
            }

            return "";
        }

        /// <summary>
        /// Toggle-style for multi-select: flips every entry with that Key and leaves the rest
        /// untouched.
        /// </summary>
        public void SetCheck(string Key)
        {
            foreach (CheckedEntityMeta Entity in each())
            {
                if (Entity.Key == Key)
                {
                    Entity.IsCheck = !Entity.IsCheck;
                }
            }
        }
    }

    public class SelectBox : BaseHtmlView
    {
        TouchHtmlPopup m_ViewFrom;
        EntityMeta m_Entity;
        /// <summary>
        /// Stays empty until an item is clicked, so a popup dismissed without a choice yields an
        /// empty string.
        /// </summary>
        string m_Select = "";

        class ItemMeta : BaseMeta
        {
            public string Key
            {
                get;
                set;
            }

            public string Value
            {
                get;
                set;
            }

            public string Tip
            {
                get;
                set;
            }
        }

        class EntityMeta : BaseMeta
        {
            public BaseMetaList<ItemMeta> ItemList
            {
                get;
                set;
            }

            public EntityMeta()
            {

            }

            public EntityMeta(smap Data)
            {
                ItemList = new BaseMetaList<ItemMeta>();
                foreach (var Info in Data.each())
                {
                    // A value containing a line break is split with sys.separ into Value (part 0)
                    // and Tip (part 1). Values without a break keep Tip unset.
                    if(sys.IsNullOrEmpty(Info.Value) == false && Info.Value.IndexOf('\n') >= 0)
                    {
                        vstring Line = sys.separ(Info.Value, '\n');
                        ItemList.Add(new ItemMeta() { Key = Info.Key, Value = Line[0], Tip=Line[1]});
                    }
                    else
                    {
                        ItemList.Add(new ItemMeta() { Key = Info.Key, Value = Info.Value });
                    }
                }
            }

        }

        public SelectBox(smap Data)
        {
            m_Entity = new EntityMeta(Data);
        }

        public Point GetShowPoint(PopupLocation Location)
        {
            // Uses the same 660x540 size as SetFromSize, scaled for DPI, so the anchor point
            // matches the popup actually shown.
            return PopupPoint.GetHotPoint(Location, LayoutScaleDPI.GetScaleSize(new Size(660, 540)));
        }

        public string GetSelect()
        {
            return m_Select;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlPopup(this);
            SetFromSize(660, 540);
            InitBind();
        }

        private void InitData()
        {

        }

        private void InitBind()
        {
            HtmlPopupData HtmlView = m_ViewFrom.GetHtmlPopup();

            HtmlView.Event.AddClick("Item", OnItemClick);

            HtmlView.BindData(m_Entity);
            AddViewFrom(m_ViewFrom);
        }

        private void OnItemClick(object ID, HtmlEventArgs Event)
        {
            // The clicked slot becomes the result and the popup closes at once with success.
            m_Select = Event.Slot;
            HideView(true);
        }
    }
}
