/*
 * IsSynchWait returns false whatever TMaster and TDetail are.
 */
namespace ModuHandleBase
{
    // 单据保存：前台单据直接写入数据库，没有等待同步的单据
    public class BaseOrder<TMaster, TDetail>
    {
        public static bool IsSynchWait()
        {
            return false;
        }
    }
}
