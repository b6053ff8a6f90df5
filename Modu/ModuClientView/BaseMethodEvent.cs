namespace ModuClientView
{
    // 界面线程中执行的方法
    public delegate void BaseMethodEvent();
}
