using ModuClientView;

namespace DaltaTorMove
{
    /// <summary>
    /// 移库菜单扩展
    /// </summary>
    public class MoveMenuExtend : MenuExtend
    {
        /// <summary>
        /// 获得功能
        /// </summary>
        protected override string GetNav()
        {
            return "ModuClientViewMove";
        }

        /// <summary>
        /// 加载窗体
        /// </summary>
        protected override void Init()
        {
            Add(typeof(MoveOrderNew));
        }
    }
}
