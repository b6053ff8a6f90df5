/*
 * Shows a pack's choosable products in a touch box titled with the pack name and lets the user
 * raise or lower each item's quantity. Pack.PackProdHandle owns all selection state: it is
 * initialised from the PackInfoMeta, supplies the list data, applies Add, Plus and Sub clicks, and
 * validates the result when the box is confirmed. After the box closes, the caller reads the
 * choice with GetPackProd.
 */
using ModuBase;
using ModuData;
using ModuControl;
using TorteRia;
using ModuViewBind;
using ModuHandleBase;
using DalsaRio;
using ModuViewBox;

namespace CalreZa
{
    class PackSelectView : BaseHtmlView
    {
        TouchHtmlBox m_ViewFrom;
        /// <summary>
        /// Holds the selection; it must exist before the list is created, because OnPackListCreate
        /// binds its view data.
        /// </summary>
        Pack.PackProdHandle m_PackHandle;
        PackInfoMeta m_PackInfo;

        public PackSelectView(PackInfoMeta PackInfo)
        {
            m_PackInfo = PackInfo;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlBox(this, m_PackInfo.PackName, OnConfirm);
            // InitData runs before InitBind so the handle is ready when the pack list field asks
            // for its data.
            InitData();
            InitBind();
            SetFromSize(860, 640);
            AddViewFrom(m_ViewFrom);
        }

        //数据初始化
        public void InitData()
        {
            m_PackHandle = new Pack.PackProdHandle(m_Connect);
            m_PackHandle.InitData(m_PackInfo);
        }
        //界面初始化
        private void InitBind()
        {
            ViewBind Pane = new ViewBind();
            Pane.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlList("PackList", OnPackListCreate));
            m_ViewFrom.SetPaneView(Pane);
        }

        //接收选择数据
        public PackProdList GetPackProd()
        {
            return m_PackHandle.GetPackProd();
        }
        //菜品套餐列表
        private void OnPackListCreate(string Kay, HtmlListData HtmlList)
        {
            HtmlList.Option.SetEmptyColor("#ffffff");
            HtmlList.BindData(m_PackHandle.GetViewData());
            HtmlList.Event.AddClick(OnPackClick);
        }
        //菜品列表点击
        private void OnPackClick(string ID, HtmlEventArgs Event)
        {
            // The row's PID and its slot together identify the item whose quantity changes.
            string pid = Event.Info["PID"];
            string line = Event.Slot;
            bool result = false;
            // Add and Plus both raise the quantity; a non-empty verif is shown even if nothing
            // changed.
            if (ID == "Add" || ID == "Plus")
            {
                result = m_PackHandle.AddQty(pid, line, out string verif);
                if (verif != "") ToastView.Show(this, verif);
            }
            else if (ID == "Sub")
            {
                result = m_PackHandle.SubQty(pid, line);
            }
            // The list is redrawn only when the handle reports a change, so a rejected add or sub
            // leaves the screen as it was.
            if (result) m_ViewFrom.GetHtmlList("PackList").RefreshData();

        }

        //确认
        private bool OnConfirm()
        {
            //套餐校验
            if (!m_PackHandle.VerifPackProd(out string verif))
            {
                // Returns whatever ToastView.Show returns, so the box's confirm outcome on a
                // failed check depends on that value.
                return ToastView.Show(this, verif);
            }
            return true;
        }
    }
}
