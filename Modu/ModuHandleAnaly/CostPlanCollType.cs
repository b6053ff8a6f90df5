namespace ModuHandleAnaly
{
    // 填报对象：按门店（Shop 与 SelfShop 同值）或汇总
    public enum CostPlanCollType
    {
        Shop = 0,
        SelfShop = 0,
        Total = 1
    }
}
