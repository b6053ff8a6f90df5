namespace ModuServiceControl
{
    // 视图信息标记
    public interface IBaseViewInfo
    {
    }
}
