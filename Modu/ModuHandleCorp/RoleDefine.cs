/*
 * A static entry point that receives a function-list provider for role management.
 */
using System;
using ModuHandleBase;

namespace ModuHandleCorp
{
    // 角色管理用的全部功能清单（由后台菜单登记；后台没有角色管理，不留存）
    public static class RoleDefine
    {
        public static void SetManagRole(Func<SyemFunList> Call)
        {
        }
    }
}
