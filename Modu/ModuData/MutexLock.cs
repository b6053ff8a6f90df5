/*
 * Shares named locks between machines as rows in Syem_MutexLock, keyed by this instance's name and
 * a caller's key; Lock adds a row expiring Second seconds ahead when IsExist finds no unexpired
 * one, and DelLock removes it.
 */
using System;
using ModuBase;

namespace ModuData
{
    // 跨机互斥：Syem_MutexLock 一行为一把锁（LockName + LockKay），过期（ExpireTime）的锁视为不存在
    public class MutexLock
    {
        private BaseDB m_DB;
        private string m_Name;

        public MutexLock(ConnectManag Connect, string Name)
        {
            m_DB = Connect.GetServerDB();
            m_Name = Name;
        }

        private DBWhere GetWhere(string Kay)
        {
            DBWhere Where = new DBWhere("LockName", m_Name);
            Where.Add("LockKay", Kay);
            return Where;
        }

        public bool IsExist(string Kay)
        {
            DBWhere Where = GetWhere(Kay);
            // Only rows whose ExpireTime lies between now and the far bound count, so a lock that
            // is never released stops counting once its time passes.
            Where.Add("ExpireTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "9999-12-31");
            return m_DB.GetSqlTable("Syem_MutexLock", "LockKay", Where, null).size() > 0;
        }

        public bool Lock(string Kay, int Second)
        {
            if (IsExist(Kay)) return false;
            DBSql Sql = new DBSql();
            DBWhere ExpiredWhere = GetWhere(Kay);
            // Removes this key's expired row before the insert so it is not left beside the new
            // one; Second 30 makes the new row expire 30 seconds from now.
            ExpiredWhere.Add("ExpireTime", "1900-01-01", DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"));
            Sql.AddDel("Syem_MutexLock", ExpiredWhere);
            Sql.AddInsert("Syem_MutexLock", new smap("LockName", m_Name, "LockKay", Kay, "ExpireTime", DateTime.Now.AddSeconds(Second).ToString("yyyy-MM-dd HH:mm:ss")));
            return m_DB.ExecyteSQL(Sql, true);
        }

        public void DelLock(string Kay)
        {
            // Deletes the row for this name and key whether or not it has expired.
            DBSql Sql = new DBSql();
            Sql.AddDel("Syem_MutexLock", GetWhere(Kay));
            m_DB.ExecyteSQL(Sql, true);
        }
    }
}
