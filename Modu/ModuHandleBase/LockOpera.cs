/*
 * Guards against re-entry with one flag: Lock succeeds only while the flag is clear, Release
 * clears it, and Execute runs a call between the two.
 */
namespace ModuHandleBase
{
    // 防重入：处理未结束时不再进入
    public class LockOpera
    {
        private bool m_Lock = false;

        public bool Lock()
        {
            if (m_Lock) return false;
            m_Lock = true;
            return true;
        }

        public void Release()
        {
            m_Lock = false;
        }

        // 执行期间加锁，结束后释放
        public bool Execute(System.Func<bool> Call)
        {
            if (!Lock()) return false;
            try
            {
                return Call();
            }
            finally
            {
                // Runs even if Call throws, so an exception never leaves the guard locked.
                Release();
            }
        }
    }
}
