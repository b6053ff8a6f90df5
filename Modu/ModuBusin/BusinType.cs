namespace ModuBusin
{
    // 业务类型（Syem_BusinInfo.BusinType 存其整数值）
    public enum BusinType
    {
        Dot = 0,        // 门店
        Fac = 1,        // 工厂
        Ware = 2,       // 仓库
        Corp = 3,       // 总部
        Cake = 4,       // 蛋糕店
        Retail = 5      // 零售
    }
}
