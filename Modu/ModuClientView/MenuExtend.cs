/*
 * Subclasses register page types during Init, which InitMenu runs. GetMenuItem matches a menu key
 * against each registered type and creates a new instance on every call. FindMenuKay maps a class
 * name back to its key.
 */
using System;
using ModuBase;

namespace ModuClientView
{
    // 菜单扩展：向导航（GetNav）加入页面，菜单键为 导航.页面类名
    public abstract class MenuExtend
    {
        private vector<Type> m_ViewList = new vector<Type>();

        protected abstract string GetNav();
        protected abstract void Init();

        protected void Add(Type View)
        {
            m_ViewList.Add(View);
        }

        public void InitMenu()
        {
            Init();
        }

        // 按菜单键新建页面
        public BaseView GetMenuItem(string ID)
        {
            foreach (Type View in m_ViewList.each())
            {
                // Passing true also allows non-public parameterless constructors; for example,
                // with nav X and types A and B, key X.B creates a new B.
                if (GetNav() + "." + View.Name == ID) return (BaseView)Activator.CreateInstance(View, true);
            }
            return null;
        }

        // 按页面类名找菜单键
        public string FindMenuKay(string Name)
        {
            foreach (Type View in m_ViewList.each())
            {
                if (View.Name == Name) return GetNav() + "." + Name;
            }
            return "";
        }
    }
}
