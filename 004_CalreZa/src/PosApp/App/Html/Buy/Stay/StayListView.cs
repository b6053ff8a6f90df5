/*
 * Dialog for picking up a held sale order. It queries the held orders, joins the product names of
 * each order into one line, and shows them in an HTML list. Clicking an entry records its SID and
 * hides the view, and the caller reads it through GetStaySID. Delete removes an order and reloads
 * the list.
 */
using ModuBase;
using ModuViewBox;
using ModuViewBind;
using TorteRia;
using ModuClientView;
using ModuClientControl;
using ModuHandleBuy;

namespace CalreZa
{
    /// <summary>
    /// 销售暂存取单界面
    /// </summary>
    class StayListView : BaseHtmlView
    {
        private TouchHtmlBox m_ViewFrom;

        /// <summary>
        /// The query object reads held orders and their details, and m_StayOrder deletes them.
        /// </summary>
        private BuyStayQuery m_StayQuery;
        private BuyStayOrder m_StayOrder;//暂存操作
        /// <summary>
        /// Stays null until an entry is clicked, so a caller that closes the dialog without
        /// choosing gets null.
        /// </summary>
        private string m_SID;//选中的Sid

        //界面初始化
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlBox(this, "取单");
            m_ViewFrom.SetStyle(HtmlDialogStyle.TouchMinWhite);

            SetFromSize(400,780);
            InitBind();
            // UpData runs after InitBind, because it needs m_StayQuery and the "StayList" list
            // that InitBind sets up.
            UpData();

            AddViewFrom(m_ViewFrom);
        }

        //返回选择的单据
        public string GetStaySID()
        {
            return m_SID;
        }

        //初始化绑定
        private void InitBind()
        {
            m_StayQuery = new BuyStayQuery(m_Connect);
            m_StayOrder = new BuyStayOrder(m_Connect);

            var oMaster = new ViewBind();
            oMaster.AddField(
                new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlList("StayList", OnStayListCreate)
            );

            m_ViewFrom.SetPaneView(oMaster);
        }

        //更新数据
        private void UpData()
        {
            var oList = m_StayQuery.QueryStayList();
            var oArr = new Stay.StayEntityList();

            foreach (var oMaster in oList.each())
            {
                var oEntity = new Stay.StayEntityMeta(oMaster.GetValue());
                // Details are queried once per held order, and their product names are joined with
                // commas, for example "Tea,Rice".
                oEntity.ProdText = m_StayQuery.GetDetailList(oMaster.SID).Tovstring(s=>s.ProdName).ToStr(",");

                oArr.Add(oEntity);
            }

            m_ViewFrom.GetHtmlList("StayList").BindData(oArr);
        }

        //数据列表加载
        private void OnStayListCreate(string Kay,HtmlListData HtmlList)
        {
            HtmlList.SetCallItemClick(OnStayItemClick);

            HtmlList.Event.AddClick("Delete", OnDeleteClick);
        }

        //选择单据
        private void OnStayItemClick(smap Info)
        {
            m_SID = Info["SID"];
            // Hiding the view ends the dialog, and GetStaySID then returns the chosen SID.
            HideView(true);
        }

        //删除数据
        private void OnDeleteClick(string ID,HtmlEventArgs Event)
        {
            // Event.Slot identifies the order to delete. On failure the list is left as it is; on
            // success it is queried again.
            if (!m_StayOrder.DellStay(Event.Slot))
            {
                ToastView.Show(this, "删除失败！");
                return;
            }

            UpData();//重新刷新
        }
    }
}
