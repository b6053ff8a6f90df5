/*
 * Runs a dialog where the user picks what to give under one or more give plans, split into tabs
 * for products, meal combos, tickets and other gifts. The constructor stores the plan list, and
 * InitControl builds the frame, creates each widget (each builds its own handle from the plans
 * through IGiveWidgetData) and adds a nav tab plus a pane only for widgets whose handle has data.
 * On confirm, every handle's selection is checked, a card is requested when the other tab wants
 * one, virtual tickets are updated, and handle results are merged by PrefNo and verified as give
 * orders before being stored for GetGiveList. SetCardInfo and SetTicketExclude only matter if
 * called before InitControl, because InitData reads those fields.
 */
using System.Collections.Generic;
using ModuBase;
using ModuData;
using ModuConfig;
using ModuClientView;
using TorteRia;
using DalsaRio;
using ModuHandleBase;
using ModuHandleGive;
using ModuHandleCard;
using ModuViewBind;
using ModuViewBox;
using ModuControl;
namespace DaltaTorGive
{
    public class GiveSelectView : BaseHtmlView,IGiveWidgetData
    {
        TouchHtmlBox m_ViewFrom;
        NavWidget m_NavWidget;
        ProdWidget m_ProdWidget;
        MealWidget m_MealWidget;
        TicketWidget m_TicketWidget;
        OtherWidget m_OtherWidget;
        CardViewWidget m_CardWidget;
        /// <summary>
        /// Stays null unless SetCardInfo runs before InitControl, which hands it to the card
        /// widget.
        /// </summary>
        CardInfoMeta m_CardInfo = null;
        GiveOrder m_GiveOrder;
        GivePlanList m_GivePlan;
        /// <summary>
        /// Null until OnConfirm passes every check, so GetGiveList returns null for an unconfirmed
        /// dialog.
        /// </summary>
        GiveInfoList m_GiveList;
        /// <summary>
        /// Ticket numbers that may not be given; read once by InitData, so a later SetTicketExclude
        /// call does not reach the ticket widget.
        /// </summary>
        vstring m_TicketExclude = null;

        public GiveSelectView(GivePlanList GiveList)
        {
            m_GivePlan = GiveList;
        } 
        /// <summary>
        /// Wraps the single plan in a list so every handle receives the same list shape.
        /// </summary>
        public GiveSelectView(GivePlanMeta GiveInfo)
        {
            m_GivePlan = new GivePlanList();
            m_GivePlan.Add(GiveInfo);
        }   
        public override void InitControl()
        {
            // InitData must precede InitBind, since InitBind asks the widgets for their tabs and
            // binds.
            m_ViewFrom = new TouchHtmlBox(this, "赠送方案", OnConfirm);
            InitData();
            InitBind();
            SetFromSize(900, 680);
            AddViewFrom(m_ViewFrom);
        }
        void InitData()
        {
            m_NavWidget = new NavWidget(this);
            m_ProdWidget = new ProdWidget(this);
            m_MealWidget = new MealWidget(this);
            m_TicketWidget = new TicketWidget(this, m_TicketExclude);
            m_OtherWidget = new OtherWidget(this);

            m_CardWidget = new CardViewWidget(this);
            m_CardWidget.SetCardInfo(m_CardInfo);
            m_GiveOrder = new GiveOrder(m_Connect);
        }
        void InitBind()
        {
            // A nav tab and its pane bind are always added together and in the same order, keeping
            // the nav items and tabbed panes parallel for NavWidget's tab switching by slot.
            vector<ViewBind> bindlist = new vector<ViewBind>();
            smap info = m_ProdWidget.GetNavTab();
            if (info.size() > 0)
            {
                m_NavWidget.AddNavTab(info);
                bindlist.Add(m_ProdWidget.GetViewBind());
            }
            info = m_MealWidget.GetNavTab();
            if (info.size() > 0)
            {
                m_NavWidget.AddNavTab(info);
                bindlist.Add(m_MealWidget.GetViewBind());
            }
            info = m_TicketWidget.GetNavTab();
            if (info.size() > 0)
            {
                m_NavWidget.AddNavTab(info);
                bindlist.Add(m_TicketWidget.GetViewBind());
            }
            info = m_OtherWidget.GetNavTab();
            if (info.size() > 0)
            {
                m_NavWidget.AddNavTab(info);
                // The other pane also carries the card widget's field next to its own list.
                bindlist.Add(m_OtherWidget.GetViewBind(m_CardWidget.GetFieldBind()));
            } 

            // The nav bar field is added before the tabbed field that holds every collected pane.
            ViewBind bindinfo = new ViewBind();
            m_NavWidget.AddViewBind(bindinfo);
            bindinfo.AddTabbedField(new ViewStyle("100%") { FillHeight = true, Margin = 0 },
               bindlist);
            m_ViewFrom.SetPaneView(bindinfo);
        }
        public void SetCardInfo(CardInfoMeta CardInfo)
        {
            m_CardInfo = CardInfo;
        }
        public void SetTicketExclude(vstring TicketBut)
        {
            m_TicketExclude = TicketBut;
        } 
        public GiveInfoList GetGiveList()
        {
            return m_GiveList;
        }
        ConnectManag IGiveWidgetData.GetConnect()
        {
            return m_Connect;
        }
        TouchHtmlBox IGiveWidgetData.GetViewFrom()
        {
            return this.m_ViewFrom;
        }
        BaseHtmlView IGiveWidgetData.GetHtmlView()
        {
            return this;
        }

        GivePlanList IGiveWidgetData.GetGivePlan()
        {
            return this.m_GivePlan;
        }
        /// <summary>
        /// Includes all four handles in a fixed order, even those whose widget got no tab, so their
        /// checks and data still run on confirm.
        /// </summary>
        vector<IGiveHandleData> GetHandleList()
        {
            vector<IGiveHandleData> ret = new vector<IGiveHandleData>();
            ret.Add(m_ProdWidget.GetHandle());
            ret.Add(m_MealWidget.GetHandle());
            ret.Add(m_TicketWidget.GetHandle());
            ret.Add(m_OtherWidget.GetHandle());
            return ret;
        }

        /// <summary>
        /// Merges every handle's give data by PrefNo: the first meta seen for a PrefNo is kept and
        /// its GiveList is extended in place, so if the product handle yields PrefNo "A" with two
        /// items and the meal handle yields "A" with one, the result holds one "A" entry with three
        /// items.
        /// </summary>
        public GiveInfoList MakeGiveList(CardInfoMeta CardInfo)
        {
            map<string, GiveInfoMeta> map = new map<string, GiveInfoMeta>();

            foreach (IGiveHandleData objhandle in GetHandleList().each())
            {
                GiveInfoList ret = objhandle.GetGiveData(CardInfo);
                foreach (GiveInfoMeta giveinfo in ret.each())
                {
                    if (map.find(giveinfo.PrefNo))
                    {
                        map[giveinfo.PrefNo].GiveList.AddRange(giveinfo.GiveList);
                    }
                    else
                    {
                        map.Add(giveinfo.PrefNo, giveinfo);
                    }
                }
            }

            GiveInfoList retinfo = new GiveInfoList();
            retinfo.AddRange(map.GetValue());
            return retinfo;
        }

        /// <summary>
        /// Stops at the first meta the order check rejects and returns the result of showing its
        /// error toast.
        /// </summary>
        bool VerifGive(GiveInfoList GiveList)
        {
            string Err;
            foreach (GiveInfoMeta metainfo in GiveList.each())
            {          
                if (!m_GiveOrder.VerifOrder(ExchTypeEnum.GIVE, Config.ShopNo, metainfo, out Err))
                {
                    return ToastView.Show(this, Err);
                }
            }
            return true;
        }

        /// <summary>
        /// Order matters: selections are checked first, then the card is resolved, virtual tickets
        /// are updated with that card, and only then is the merged list built and verified.
        /// </summary>
        bool OnConfirm()
        {
            string Err;
            foreach (IGiveHandleData objhandle in GetHandleList().each())
            {
                if (!objhandle.VerifSelect(out Err)) return ToastView.Show(this, Err); 
            }

            CardInfoMeta cardinfo = m_CardWidget.GetCardInfo();
            // A login box appears only when no card is set and the other handle asks for one;
            // cancelling it aborts the confirm.
            if (cardinfo == null && m_OtherWidget.IsWantCard())
            {
                CardLoginBox logininfo = new CardLoginBox();
                if (!logininfo.ShowDialog(this)) return false;
                cardinfo = logininfo.GetCardInfo();
            }
            // Runs even when cardinfo is still null; a false result means the mobile prompt was
            // cancelled.
            if (!m_OtherWidget.UpVirtTicket(cardinfo)) return false;

            GiveInfoList list = MakeGiveList(cardinfo);
            if (!VerifGive(list)) return false;
            // The list is stored only after every check passes.
            m_GiveList = list;
            return true;
        }  
    }
}
