/*
 * Answers whether a role may use a function: a role flagged IsAll passes every key, otherwise the
 * key must appear in its list.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 角色拥有的功能
    public class RoleFunList
    {
        private bool m_IsAll;
        private vstring m_FunKay;

        public RoleFunList(bool IsAll, vstring FunKay)
        {
            m_IsAll = IsAll;
            m_FunKay = FunKay;
        }

        public bool IsFun(string Kay)
        {
            return m_IsAll || m_FunKay.find(Kay);
        }
    }
}
