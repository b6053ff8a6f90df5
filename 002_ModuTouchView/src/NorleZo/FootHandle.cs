/*
 * Builds the footer entity once, at construction, from a FootViewBind's field list, so fields
 * added to the bind afterwards are not shown. InitHtml registers a single Button click handler and
 * binds the entity to the view.
 */
using TorteRia;
using System.Windows.Forms;
using ModuBase;

namespace NorleZo
{
    class FootHandle
    {
        public FootHandle(Control Owner, FootViewBind Bind)
        {
            m_Owner = Owner;
            m_BindData = Bind;
            m_Entity = NewEntity(Bind);
        }

        private FootEntityMeta NewEntity(FootViewBind Bind)
        {
            var Entity = new FootEntityMeta();
            foreach(var item in Bind.GetFieldList().each())
            {
                Entity.AddWidget(item);
            }
            return Entity;
        }

        public void InitHtml(HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("Button", OnButtonClick);
            HtmlView.BindData(m_Entity);
            m_HtmlView = HtmlView;
        }

        private void OnButtonClick(string ID, HtmlEventArgs Event)
        {
            // Slot carries the widget key and unknown keys are ignored. A match calls the field's
            // OnClick directly, so that field must have a handler.
            var Item = m_Entity.FindWidget(Event.Slot);
            if (Item == null) return;
            Item.Item.OnClick(ID, Event);
        }
        Control m_Owner;
        FootViewBind m_BindData;

        HtmlViewData m_HtmlView;

        FootEntityMeta m_Entity;
    }
}
