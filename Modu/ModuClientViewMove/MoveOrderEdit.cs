/*
 * Edits a new in/out-stock order. InitControl copies the given header into an edit entity, looks
 * up the display name for its move type and loads new detail lines for the header and the page's
 * bundle parameters. It then builds a back header, an HTML info pane bound to the entity and a
 * save button. Saving passes the header and the entity's detail list to the manager for that move
 * type and shows the outcome as a toast.
 */
using System;
using ModuBase;
using ModuClientView;
using ModuHandleMove;
using ModuViewBind;
using ModuViewBox;
using NorleZo;
using TorteRia;

namespace ModuClientViewMove
{
    // 出入库单：新单的单头与商品，由开单的单据类型保存
    public class MoveOrderEdit : BaseView
    {
        public enum SaveType
        {
            Param   // 按开单参数新建
        }

        private TouchSimpHandle m_ViewFrom;
        private MoveMasterMeta m_Master;
        private MoveEditEntityMeta m_Entity;

        public MoveOrderEdit(MoveMasterMeta Master, SaveType Type)
        {
            m_Master = Master;
        }

        public override void InitControl()
        {
            m_Entity = new MoveEditEntityMeta();
            m_Entity.SetValue(m_Master);
            // The header's move type, passed through sys._i, is the key into the type-name map
            // built for the Maneg query type.
            m_Entity.TypeName = MoveOpera.GetMoveTypeMap(MoveOpera.QueryType.Maneg)[sys._i(m_Master.MoveType)];
            m_Entity.DetailList = new MoveQuery(m_Connect).GetNewDetail(m_Master, GetBundle<smap>());
            m_ViewFrom = new TouchSimpHandle(this);
            HeadViewBind HeadBind = new HeadViewBind();
            HeadBind.AddTitle("单据编辑", (ID, Event) => BackView());
            m_ViewFrom.SetHeadView(HeadBind);
            ViewBind Bind = new ViewBind();
            // The info pane renders the whole entity, so the type name and details must be set
            // before this binding.
            Bind.AddField(new FieldHtmlView("InfoView", (Kay, HtmlView) => HtmlView.BindData(m_Entity)));
            m_ViewFrom.SetPaneView(Bind);
            FootViewBind FootBind = new FootViewBind();
            FootBind.AddButtonPrimary("保存", "Save", OnSaveClick);
            m_ViewFrom.SetPaneFoot(FootBind);
            AddViewFrom(m_ViewFrom);
        }

        private void OnSaveClick(String ID, HtmlEventArgs Event)
        {
            String Err;
            if (!MoveOpera.FindManage(m_Master.MoveType).SaveOrder(m_Connect, m_Master, m_Entity.DetailList, out Err))
            {
                // On failure the error text is shown and the page stays open for another try.
                ToastView.Show(this, Err);
                return;
            }
            ToastView.Show(this, "保存成功");
        }
    }
}
