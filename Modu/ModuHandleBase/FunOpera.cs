/*
 * Builds a role's function list from the server database opened in the constructor, using at most
 * two queries.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 角色功能读取：Syem_RoleInfo.IsAll=1 的角色拥有全部功能，否则按 Syem_RoleFun
    public class FunOpera
    {
        private BaseDB m_DB;

        public FunOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public RoleFunList GetFunList(string RoleNo)
        {
            smap Role = m_DB.GetSqlTable("Syem_RoleInfo", new DBWhere("RoleNo", RoleNo)).GetTop();
            // An unknown role gets no functions instead of an error.
            if (Role == null) return new RoleFunList(false, new vstring());
            // A role with the all-functions flag gets the flag set and an empty key list, and the
            // Syem_RoleFun query is skipped.
            if (Role["IsAll"] == "1") return new RoleFunList(true, new vstring());
            return new RoleFunList(false, m_DB.GetSqlTable("Syem_RoleFun", "FunKay", new DBWhere("RoleNo", RoleNo), null).Tovstring("FunKay"));
        }
    }
}
