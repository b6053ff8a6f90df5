namespace ModuViewBase
{
    // 010 以 using static 引入，未用其成员
    public static class ViewBaseExtend
    {
    }
}
