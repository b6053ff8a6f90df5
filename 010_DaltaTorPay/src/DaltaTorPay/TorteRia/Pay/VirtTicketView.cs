/*
 * Dialog that lists a member card's virtual tickets and lets the cashier tick the ones to redeem.
 * InitControl first runs InitData, which queries the card's tickets, verifies each against the
 * shop and the products and marks failures IsErr. InitData also moves passing tickets up and
 * pre-checks tickets already chosen through SetTicketList. InitBind then puts them in a tile view.
 * Clicks toggle only tickets without errors. On confirm, the checked tickets are collected into a
 * new list that GetTicketList returns.
 */
using ModuBase;
using ModuConfig;
using ModuControl;
using ModuHandleBuy;
using ModuHandleTicket;
using ModuViewBind;
using TorteRia;

namespace DaltaTorPay
{
    /// <summary>
    /// 选择虚拟电子券视图
    /// </summary>
    internal class VirtTicketView : BaseHtmlView
    {
        public VirtTicketView(string CardNo, ProdBuyList ProdList)
        {
            m_CardNo = CardNo;
            m_ProdList = ProdList;
        }

        private TouchHtmlBox m_ViewFrom;
        private TicketVirtQuery m_VirtQuery;
        private TicketVerif m_TicketVerif;
        private TicketEntityList m_EntityList;
        private string m_CardNo;
        private ProdBuyList m_ProdList;
        /// <summary>
        /// This is null until SetTicketList or OnConfirm sets it. SetTicketList must come before
        /// InitControl for its tickets to be pre-checked.
        /// </summary>
        private TicketInfoList m_TicketList = null; //输出选择的电子券

        /// <summary>
        /// 获取选着电子券列表
        /// </summary>
        public TicketInfoList GetTicketList()
        {
            return m_TicketList;
        }

        /// <summary>
        /// 设置已选择核销券
        /// </summary>
        public void SetTicketList(TicketInfoList TicketList)
        {
            m_TicketList = TicketList;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlBox(this, "请选择电子券", OnConfirm);
            InitData();
            InitBind();

            SetFromSize(900, 680);
            AddViewFrom(m_ViewFrom);
        }

        private void InitData()
        {
            // Both the query and the verifier use the base view's m_Connect.
            m_VirtQuery = new TicketVirtQuery(m_Connect);
            m_TicketVerif = new TicketVerif(m_Connect);
            m_EntityList = new TicketEntityList();

            TicketInfoList InfoList = m_VirtQuery.QueryCardTicket(m_CardNo);
            foreach (TicketInfoMeta TicketInfo in InfoList.each())
            {
                string Err; //已过验证待验证券离开把错误信息也带回去

                TicketEntityMeta Item = new TicketEntityMeta(TicketInfo);
                // Each queried ticket becomes an entity, and IsErr records whether it failed
                // verification.
                Item.IsErr = !VerifTicket(TicketInfo, m_ProdList, out Err);
                m_EntityList.Add(Item);
            }

            // Reorders the list using "no error" as the condition for sticking to the top.
            m_EntityList.StickTop(s => !s.IsErr);

            if (m_TicketList != null)
            {
                // Entities whose TicketNo appears in the earlier selection are checked, with
                // duplicate numbers collapsed by Distinct. This step does not look at IsErr.
                m_EntityList.FilterKay(s => s.TicketNo, m_TicketList.Distinct(s => s.TicketNo)).ForEach(s => s.IsCheck = true);
            }
        }

        private void InitBind()
        {
            ViewBind Binding = new ViewBind();
            Binding.AddField(new ViewStyle { FillHeight = true, Margin = 0 }, new FieldHtmlTile("TicketList", OnTicketListCreate));
            m_ViewFrom.SetPaneView(Binding);
        }

        /// <summary>
        /// 电子券订单核销验证
        /// </summary>
        private bool VerifTicket(TicketInfoMeta TicketInfo, ProdBuyList ProdList, out string Err)
        {
            Err = "";
            // The shop check always runs, and the product check runs only when a product list was
            // given.
            if (!m_TicketVerif.VerifTicketPay(TicketInfo, Config.ShopNo, out Err)) return false;

            if (ProdList != null)
            {
                if (!m_TicketVerif.VerifTicketProd(TicketInfo, ProdList, out Err)) return false;
            }

            return true;
        }

        public void OnTicketListCreate(string Kay, HtmlTileData HtmlTile)
        {
            // Each ticket tile is 260 by 110.
            HtmlTile.SetTableLayout(260, 110);
            HtmlTile.SetCallItemClick(OnTicketClick);
            HtmlTile.BindData(m_EntityList);
        }

        private void OnTicketClick(smap Info)
        {
            string TicketNo = Info["TicketNo"];
            TicketEntityMeta Item = m_EntityList.Where(s => s.TicketNo == TicketNo).GetTop();
            if (Item == null) return;

            // Tickets that failed verification cannot be toggled.
            if (Item.IsErr) return;
            Item.IsCheck = !Item.IsCheck;
        }

        private bool OnConfirm()
        {
            //不需要验证数量了,直接累积列表
            BaseMetaList<TicketEntityMeta> ItemList = m_EntityList.Where(s => s.IsCheck);

            m_TicketList = new TicketInfoList();
            foreach (TicketEntityMeta Item in ItemList.each())
            {
                m_TicketList.Add(Item.TicketInfo);
            }

            return true;
        }
    }
}
