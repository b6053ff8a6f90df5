/*
 * Builds the screen for starting a new move document: a header with a back action, a body holding
 * a type pane and a parameter pane, and a footer with a "next" button. One ParamHandle owns the
 * parameter entity that the parameter pane renders. Picking a type rebuilds the field list through
 * UpMoveType. Clicking or changing a field passes it to UpParamData so dependent fields refill
 * before the pane is refreshed. "Next" collects the field values, has the handler validate them
 * and build a master record, then either shows the error as a toast or switches to MoveOrderEdit
 * with that master.
 */
using System;
using ModuData;
using ModuConfig;
using ModuBase;
using ModuControl;
using ModuViewBox;
using TorteRia;
using ModuHandleMove;
using ModuViewBind;
using ModuClientView;
using ModuClientControl;
using NorleZo;
using ModuHandleBase;
using TorteRia.Extend;
using DalsaRio;
using ModuBusin;
using ModuClientViewMove;

namespace DaltaTorMove
{
    /// <summary>
    /// 配送新开
    /// </summary>
    public class MoveOrderNew : BaseView
    {
        /// <summary>
        /// 试图窗体
        /// </summary>
        private TouchSimpHandle m_ViewFrom;

        /// <summary>
        /// 参数处理
        /// </summary>
        private ParamHandle m_Handle;

        /// <summary>
        /// 类型数据
        /// </summary>
        private TypeEntityMeta m_TypeEntity;

        /// <summary>
        /// 初始化控件
        /// </summary>
        public override void InitControl()
        {
            // m_ViewFrom must exist before InitBind runs, because InitBind sets the head, pane and
            // foot on it.
            m_ViewFrom = new TouchSimpHandle(this);
            InitBind();
            //主界面
            AddViewFrom(m_ViewFrom);
        }

        /// <summary>
        /// 创建显示
        /// </summary>
        private void InitBind()
        {
            //接口处理
            m_Handle = new ParamHandle(m_Connect);
            // The type entity is loaded before the panes are bound, because both pane-creation
            // callbacks read m_TypeEntity.
            m_TypeEntity = m_Handle.GetTypeEntity();
            //设置标题
            HeadViewBind HeadBind = new HeadViewBind();
            HeadBind.AddTitle("新开单据", OnBackClick);
            m_ViewFrom.SetHeadView(HeadBind);
            //设置视图
            ViewBind Bind = new ViewBind();
            Bind.AddField(
                new ViewStyle("160,100%") {Margin = 0},
                new FieldHtmlView("TypeView", OnCreateTypeView),
                new FieldHtmlView("ParamView", OnCreateParamView));
            m_ViewFrom.SetPaneView(Bind);
            //设置视图
            FootViewBind FootBind = new FootViewBind();
            FootBind.AddButtonPrimary("下一步", "Next", OnNextClick);
            m_ViewFrom.SetPaneFoot(FootBind);
        }

        /// <summary>
        /// 类型创建
        /// </summary>
        private void OnCreateTypeView(String kay, HtmlViewData HtmlView)
        {
            HtmlView.BindData(m_TypeEntity);
            HtmlView.Event.AddClick("Type", OnTypeClick);
        }
        
        /// <summary>
        /// 参数创建
        /// </summary>
        private void OnCreateParamView(String kay, HtmlViewData HtmlView)
        {
            // With no move types available, the parameter pane gets no data or events bound.
            if (m_TypeEntity.ItemList.size() == 0) return;
            // The initial field list is built from the top item of the type list, which is read
            // with GetTop and not with GetActive.
            MoveManageType Type = (MoveManageType)m_TypeEntity.ItemList.GetTop().Key.ToInt();
            HtmlView.Control.SetEdit("OptNote", null);
            HtmlView.AddWidget(new RadioWidget());
            HtmlView.BindData(m_Handle.GetParamEntity());
            HtmlView.Event.AddClick(OnFieldClick);
            // The same entity object returned by GetParamEntity is bound above. UpMoveType then
            // fills its FieldList for the chosen type.
            m_Handle.UpMoveType(Type);
        }

        /// <summary>
        /// 类型点击
        /// </summary>
        private void OnTypeClick(String ID, HtmlEventArgs Event)
        {
            TypeEntityMeta Meta = Event.Meta as TypeEntityMeta;
            // Clicking the type that is already active does nothing. Without this check,
            // UpMoveType would replace the field list and discard the user's current choices.
            if (Meta.ItemList.GetActive() == Event.Slot) return;
            Meta.ItemList.SetActive(Event.Slot);
            //刷新界面
            m_ViewFrom.GetHtmlView("TypeView").RefreshData();
            m_Handle.UpMoveType((MoveManageType)Event.Slot.ToInt());
            m_ViewFrom.GetHtmlView("ParamView").RefreshData();
        }

        /// <summary>
        /// 字段点击
        /// </summary>
        private void OnFieldClick(String ID, HtmlEventArgs Event)
        {
            // Clicks whose ID matches no field key are ignored.
            FieldEntityMeta Field = (Event.Meta as ParamEntityMeta).FindField(ID);
            if (Field == null) return;
            HtmlViewData HtmlView = m_ViewFrom.GetHtmlView("ParamView");
            //单选选择
            if (Field.EditType == FieldEntityType.Radio && !Event.Slot.IsNullOrEmpty())
            {
                // Choosing the radio option that is already active returns before any recompute or
                // refresh.
                if (Field.Radio.GetActive() == Event.Slot) return;
                Field.Radio.SetActive(Event.Slot);
                m_Handle.UpParamData(Field);
            }
            else if (Field.EditType == FieldEntityType.Select && Field.Info != null)
            {
                // The popups report the chosen value later through OnFieldChanged. The refresh at
                // the end of this method only redraws the current state.
                HtmlView.Popup.ShowSelect(Event, Field.Info, OnFieldChanged);
            }
            else if (Field.EditType == FieldEntityType.Shop && Field.Data != null)
            {
                TreeSelectParam Param = new TreeSelectParam(new ShopTreeComboData(m_Connect, new ShopList(Field.Data)));
                HtmlView.Popup.ShowTreeSelect(Event, Param, OnFieldChanged);
            }
            else if (Field.EditType == FieldEntityType.Supp)
            {
                // The supplier picker is scoped to the configured shop and opens as a tile
                // selector.
                TreeSelectParam Param = new TreeSelectParam(new SuppTreeComboData(m_Connect, Config.ShopNo));
                HtmlView.Popup.ShowTileSelect(Event, Param, OnFieldChanged);
            }
            else if (Field.EditType == FieldEntityType.Move && Field.Data != null)
            {
                HtmlView.Popup.ShowList(Event, "SID", Field.Column, Field.Data, OnFieldChanged);
            }
            else
            {
                // Fixed fields, and select, shop or move fields that have no options loaded yet,
                // end here without a refresh.
                return;
            }
            //刷新数据
            HtmlView.RefreshData();
        }

        /// <summary>
        /// 选项改变
        /// </summary>
        private void OnFieldChanged(HtmlEventArgs Event, String Value)
        {
            FieldEntityMeta Field = (Event.Meta as ParamEntityMeta).FindField(Event.ID);
            if (Field == null) return;
            // The value is stored and dependent fields are recomputed before the redraw. For
            // example, a new OutShopNo repopulates the OutDepNo radio options.
            Field.Value = Value;
            m_Handle.UpParamData(Field);
            m_ViewFrom.GetHtmlView("ParamView").RefreshData();
        }

        /// <summary>
        /// 下一步
        /// </summary>
        private void OnNextClick(String ID, HtmlEventArgs Event)
        {
            String Err;
            // On a validation failure NewMaster returns null and puts the message in Err.
            MoveMasterMeta Master = m_Handle.NewMaster(m_Handle.GetParamData(), out Err);
            if (Master == null)
            {
                ToastView.Show(this, Err);
                return;
            }
            //显示单据
            MoveOrderEdit Order = new MoveOrderEdit(Master, MoveOrderEdit.SaveType.Param);
            // The bundle of this view is passed on to the edit view.
            Order.SetBundle(GetBundle<object>());
            ShowSwitch(Order);
        }

        /// <summary>
        /// 返回点击
        /// </summary>
        private void OnBackClick(String ID, HtmlEventArgs Event)
        {
            BackView();
        }
    }
}
