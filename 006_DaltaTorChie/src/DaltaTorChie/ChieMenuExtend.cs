using ModuClientView;
using ModuHandleBase;
using ModuBase;
using ModuControl;
using ModuClientViewChie;
using TorteRia;
using NorleZo;
using DaltaTorChie.View;

namespace DaltaTorChie
{
    //菜单扩展
    public class ChieMenuExtend : MenuExtend
    {
        //获取导航信息
        protected override string GetNav() { return "ModuClientViewChie"; }
        //初始化菜单
        protected override void Init()
        {
            //添加需要的菜单
            Add(typeof(ChieInfoView));
        }
    }
}
