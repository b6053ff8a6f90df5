/*
 * BaseMenu.GetCroupList calls Init(BaseMenu), which keeps the menu and its connection and then
 * runs the subclass's Init. AddCroup files the new groups under that menu's nav key.
 */
using ModuData;

namespace ModuServiceView
{
    // 菜单扩展：给已有菜单追加分组
    public abstract class MenuExtend
    {
        public ConnectManag m_Connect;
        private BaseMenu m_Menu;

        protected abstract void Init();

        internal void Init(BaseMenu Menu)
        {
            m_Menu = Menu;
            m_Connect = Menu.m_Connect;
            Init();
        }

        protected BaseMenu.CroupMeta AddCroup(string Name)
        {
            return m_Menu.AddCroup(Name);
        }
    }
}
