/*
 * Lets the user search addresses by keyword within a location, pick one, and add a house detail in
 * a dialog. InitControl builds the view, and InitBind wires a search pane and a result list. Enter
 * in the keyword field and the Search click both run QueryAddress, which fills m_AddresList from
 * AddresOpera. Clicking a result marks it active, and OnConfirm turns the list state into
 * m_Address, which callers read with GetAddress after the dialog closes. An address passed to the
 * constructor pre-fills the fields and is kept if no search is run.
 */
using System.Windows.Forms;
using System.Collections.Generic;

using ModuBase;
using ModuConfig;
using ModuCloud;

using ModuControl;
using ModuHandleBase;
using ModuViewBox;
using ModuViewBind;
using TorteRia;

namespace DalsaRio
{
    public class AddresInputBox : BaseHtmlView
    {
        TouchHtmlBox m_ViewFrom;
        AddresOpera m_LbsOpera;

        string m_Location;
        /// <summary>
        /// Result of the dialog: either the address given to the constructor or the one chosen in
        /// OnConfirm, with House taken from the form whenever confirm succeeds.
        /// </summary>
        LbsAddressMeta m_Address;
        /// <summary>
        /// Null until the first successful query; each query replaces it, so any earlier selection
        /// is lost.
        /// </summary>
        BaseMetaList<AddresMeta> m_AddresList;

        /// <summary>
        /// Adds a selection flag to each result so OnConfirm can find the one the user clicked.
        /// </summary>
        class AddresMeta : LbsAddressMeta
        {
            public bool IsActive
            {
                get;
                set;
            }
        }

        public AddresInputBox(string Location)
        {
            m_Location = Location;
        }

        public AddresInputBox(string Location, LbsAddressMeta Address)
        {
            m_Location = Location;
            m_Address = Address;
        }

        public LbsAddressMeta GetAddress()
        {
            return m_Address;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlBox(this, "地址录入", OnConfirm);
            InitBind();
            SetFromSize(800, 700);
            AddViewFrom(m_ViewFrom);
        }

        void InitBind()
        {
            m_LbsOpera = new AddresOpera(this.m_Connect);

            ViewBind Bind = new ViewBind();
            Bind.AddField(new ViewStyle(66) { Margin = 0 }, new FieldHtmlView("SearchView", OnSearchCreate));
            Bind.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlList("AddresList", OnAddresListCreate));
            m_ViewFrom.SetPaneView(Bind);

            // Pre-fills only when an address was supplied, so editing an existing address starts
            // from its name and house.
            if (m_Address != null)
            {
                m_ViewFrom.SetHtmlValue("SearchView", "Keyword", m_Address.Name);
                m_ViewFrom.SetHtmlValue("SearchView", "House", m_Address.House);
            }
        }

        private void OnSearchCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Control.SetEdit("Keyword", new HtmlEditStyle { OnKeyDown = OnKeywordKeyDown });
            HtmlView.Control.SetEdit("House");

            HtmlView.Event.AddClick("KeywordClear", OnKeywordClear);
            HtmlView.Event.AddClick("HouseClear", OnHouseClear);
            HtmlView.Event.AddClick("Search", OnSearch);
        }

        private void OnAddresListCreate(string kay, HtmlListData HtmlList)
        {
            HtmlList.Event.AddClick("Item", OnItem);
        }

        private void OnKeywordKeyDown(string Kay, string Value,Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;

            // An empty keyword runs no query.
            if (Value == "") return;

            QueryAddress(Value);
        }

        private void OnKeywordClear(object ID, HtmlEventArgs Event)
        {
            m_ViewFrom.SetHtmlValue("SearchView", "Keyword", "");
        }

        private void OnHouseClear(object ID, HtmlEventArgs Event)
        {
            m_ViewFrom.SetHtmlValue("SearchView", "House", "");
        }

        private void QueryAddress(string Keyword)
        {
            LbsAddressList List = m_LbsOpera.QueryAddress(Keyword, m_Location);
            // On a failed query the toast shows the operation's error text, and the previous
            // results stay bound.
            if (List == null)
            {
                ToastView.Show(this, m_LbsOpera.GetErr());
                return;
            }

            m_AddresList = new BaseMetaList<AddresMeta>(List.ToVmap());
            m_ViewFrom.GetHtmlList("AddresList").BindData(m_AddresList);
        }

        private void OnSearch(object ID, HtmlEventArgs Event)
        {
            string Keyword = this.m_ViewFrom.GetHtmlValue("SearchView", "Keyword");
            if (Keyword == "") return;

            QueryAddress(Keyword);
        }

        private void OnItem(object ID, HtmlEventArgs Event)
        {
            // Single selection: only the result whose ID matches Event.Slot stays active and every
            // other one is cleared. For example, clicking B among A, B and C leaves only B active.
            foreach (AddresMeta Info in m_AddresList.each())
            {
                if (Info.ID == Event.Slot)
                {
                    Info.IsActive = true;
                }
                else
                {
                    Info.IsActive = false;
                }
            }
        }

        private bool OnConfirm()
        {
            // If no search was run, the supplied address is kept and only its house is updated.
            // Otherwise the method returns whatever the toast call returns.
            if (m_AddresList == null)
            {
                if (m_Address != null)
                {
                    m_Address.House = m_ViewFrom.GetHtmlValue("SearchView", "House");
                    return true;
                }
                return ToastView.Show(this, "请先输入地址");
            }

            // A search with no results cannot be confirmed.
            if (m_AddresList.size() == 0) return false;

            // A single result is taken without a click; with several results, the active one is
            // used.
            if (m_AddresList.size() == 1)
            {
                 m_Address= m_AddresList.GetTop();
            }
            else
            {
                m_Address = m_AddresList.Where(s => s.IsActive).GetTop();
                if (m_Address == null) return ToastView.Show(this, "请选择一个地址");
            }

            m_Address.House = m_ViewFrom.GetHtmlValue("SearchView", "House");

            return true;
        }
    }
}
