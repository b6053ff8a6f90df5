using System;
using ModuHandleBase;

namespace ModuHandleCorp
{
    // 角色管理用的全部功能清单（由后台菜单登记）
    public static class RoleDefine
    {
        private static Func<SyemFunList> m_ManagRole;

        public static void SetManagRole(Func<SyemFunList> Call)
        {
            m_ManagRole = Call;
        }
    }
}
