using ModuBase;

namespace ModuHandleBase
{
    // 系统功能清单，行：Kay Name
    public class SyemFunList : vmap
    {
    }
}
