/*
 * Shows an order entity supplied by the caller in an 800 by 600 touch HTML view. The entity is
 * bound once when the controls are built, and the view adds no events, queries or edits of its
 * own.
 */
using ModuBase;
using ModuData;
using ModuDevice;
using ModuControl;
using ModuConfig;
using ModuClientControl;
using TorteRia;
using ModuHandleBase;
using ModuViewBox;
using ModuHandleDict;
using ModuClientView;

namespace CalreZa
{
    class TakeInfoView : BaseHtmlView
    {
        TouchHtmlView m_ViewFrom;

        Take.OrderEntityMeta m_Entity;

        public TakeInfoView(Take.OrderEntityMeta Entity)
        {
            m_Entity = Entity;
        }

        //各种初始化
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this);

            InitBind();

            SetFromSize(800, 600);
            AddViewFrom(m_ViewFrom);

        }
        //数据源初始化
        private void InitBind()
        {
            // Binds the caller's entity object itself, so data already set on it before display is
            // what appears.
            m_ViewFrom.BindData(m_Entity);
        }
    }
}
