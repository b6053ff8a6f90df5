/*
 * Checks functions against the signed-in user's role. The role's list is loaded on the first IsFun
 * call and cached for this object's lifetime.
 */
using ModuData;
using ModuHandleBase;

namespace ModuBase
{
    // 功能权限：按签到用户的角色
    public class FunHandle
    {
        private ConnectManag m_Connect;
        private RoleFunList m_FunList;

        public FunHandle(ConnectManag Connect)
        {
            m_Connect = Connect;
        }

        public bool IsFun(string Kay)
        {
            if (m_FunList == null) m_FunList = new FunOpera(m_Connect).GetFunList(new SignManag(m_Connect).GetSign().AuthRole);
            return m_FunList.IsFun(Kay);
        }
    }
}
