using ModuData;

namespace TorteRia
{
    /// <summary>
    /// Html视图小部件
    /// </summary>
    public interface IHtmlViewWidget
    {
        //获取参数
        HtmlExtendParam GetParam();
        //初始化
        void Init(HtmlViewData HtmlView);
    }




}
