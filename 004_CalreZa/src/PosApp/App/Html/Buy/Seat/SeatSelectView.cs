/*
 * Dialog for choosing a meal period and a seat. A SeatSelectHandle, seeded from the caller's
 * BuySeatMeta, holds the working choice while clicks change it and refresh the page. Only on
 * confirm are MealNum and SeatNo copied back into that same BuySeatMeta object, which is how the
 * caller sees the result.
 */
using ModuBase;
using ModuViewBind;
using TorteRia;
using ModuClientView;
using ModuClientControl;
using ModuHandleBuy;
using ModuInterBuy;

namespace CalreZa
{
    /// <summary>
    /// 台位选择模块
    /// </summary>
    class SeatSelectView : BaseHtmlView 
    {
        private TouchHtmlView m_ViewFrom;//框架
        private Seat.SeatSelectHandle m_SeatHandle;
        private BuySeatMeta m_SeatInfo;//销售台位信息

        //初始化参数
        public SeatSelectView(BuySeatMeta SeatInfo)
        {
            // The caller's object is kept by reference, so OnConfirm writes the result straight
            // back into it.
            m_SeatInfo = SeatInfo;
        }

        //初始化控件
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "台位选择", OnConfirm);

            InitBind();

            SetFromSize(870, 670);
            AddViewFrom(m_ViewFrom);
        }

        //绑定数据
        private void InitBind()
        {
            // m_Connect must already be usable here, since the handle is built during InitControl.
            m_SeatHandle = new Seat.SeatSelectHandle(m_Connect);
            m_SeatHandle.InitData(m_SeatInfo);

            m_ViewFrom.AddClick("Meal", OnMealClick);
            m_ViewFrom.AddClick("Seat", OnSeatClick);

            m_ViewFrom.BindData(m_SeatHandle.GetViewData());
        }

        //餐档点击
        private void OnMealClick(string ID, HtmlEventArgs Event)
        {
            // Event.Slot carries the clicked meal value; the page is refreshed so the new choice
            // shows.
            m_SeatHandle.SetMealNum(Event.Slot);
            m_ViewFrom.RefreshData();
        }

        //台位点击
        private void OnSeatClick(string ID, HtmlEventArgs Event)
        {
            m_SeatHandle.SetSeatNo(Event.Slot);
            m_ViewFrom.RefreshData();
        }

        //确定保存
        private bool OnConfirm()
        {
            var oEntity = m_SeatHandle.GetViewData();

            // Only these two fields are copied back; any other field of m_SeatInfo is left
            // unchanged.
            m_SeatInfo.MealNum = oEntity.MealNum;
            m_SeatInfo.SeatNo = oEntity.SeatNo;

            return true;
        }
    }
}
