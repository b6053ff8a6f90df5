/*
 * Base for document edit pages typed by master, detail and handler. Show gets the handler and lets
 * the subclass build m_MenuBind and m_ViewBind. It then starts a new master, or loads the master
 * and detail by SID into the menu, fields and list. OnConfirm collects edited values into the
 * master and hands them to the subclass to check and save.
 */
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleOrder;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;

namespace ModuServiceView
{
    // 单据编辑：菜单、主档字段与明细表格；无 SID 新开，有 SID 读出；OnConfirm 检查并保存
    public abstract class OrderView<TMaster, TDetail, TOpera> : BaseView
        where TMaster : BaseMeta, new()
        where TDetail : BaseMeta
        where TOpera : IOrderEdit<TMaster, TDetail>
    {
        protected string m_Title = "";
        protected FormSimpHandle m_ViewFrom;
        protected ViewBind m_ViewBind;
        protected MenuBind m_MenuBind;
        protected ListViewData m_ListView;
        protected TMaster m_Master;
        protected bool IsInitDone = false;
        /// <summary>
        /// An empty SID means a new document; the SID constructor selects loading.
        /// </summary>
        private string m_SID = "";

        protected OrderView()
        {
        }

        protected OrderView(string SID)
        {
            m_SID = SID;
        }

        protected abstract TOpera InitOpera(ConnectManag Connect);
        protected abstract ListViewData GetDetailListView();
        protected abstract void InitMenu();
        protected abstract void InitBind();
        protected abstract void InitNewData(TMaster Master);
        protected abstract void InitEditData(TMaster Master, BaseMetaList<TDetail> Detail);
        protected abstract bool VerifData(TMaster Master, vmap Data);
        protected abstract bool SaveData(TMaster Master, vmap Data);

        public override void Show()
        {
            TOpera Opera = InitOpera(m_Connect);
            InitMenu();
            // InitMenu and InitBind must set m_MenuBind and m_ViewBind, which the form's Init uses
            // next.
            InitBind();
            m_ViewFrom = new FormSimpHandle(m_Title);
            m_ViewFrom.Init(m_ViewBind, m_MenuBind);
            // The detail list must exist before loading, since SetDetailData writes to m_ListView.
            m_ListView = GetDetailListView();
            if (m_SID == "")
            {
                m_Master = new TMaster();
                InitNewData(m_Master);
            }
            else
            {
                // Loaded values reach the menu, fields and list before InitEditData, so the
                // subclass sees a filled form.
                m_Master = Opera.GetOrderInfo(m_SID);
                BaseMetaList<TDetail> Detail = Opera.GetOrderDetail(m_SID);
                m_MenuBind.SetMenuValue(m_Master.GetValue());
                SetData(m_Master.GetValue());
                SetDetailData(Detail.ToVmap());
                InitEditData(m_Master, Detail);
            }
            AddChildForm(m_ViewFrom);
            // Becomes true only after the form is built and filled.
            IsInitDone = true;
        }

        // 菜单与界面的值写入主档，检查后保存
        protected void OnConfirm(string Kay)
        {
            m_Master.SetValue(m_MenuBind.GetMenuValue());
            m_Master.SetValue(m_ViewFrom.GetData());
            vmap Data = m_ListView.GetData();
            // SaveData runs only if VerifData passes. A failed check shows nothing here, a failed
            // save shows a notice, and success shows nothing.
            if (VerifData(m_Master, Data) && !SaveData(m_Master, Data)) ToastView.Show(this, "保存失败！");
        }

        protected string GetFieldValue(string Kay)
        {
            return m_ViewFrom.GetFieldValue(Kay);
        }

        protected void SetFieldValue(string Kay, string Value)
        {
            m_ViewFrom.SetFieldValue(Kay, Value);
        }

        protected void SetData(smap Data)
        {
            m_ViewFrom.SetData(Data);
        }

        protected void SetDetailData(vmap Data)
        {
            m_ListView.SetData(Data);
        }
    }
}
