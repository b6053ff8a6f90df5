namespace ModuHandleMove
{
    // 开单参数的取值方式
    public enum MoveFieldType
    {
        Null,
        Hand,       // 业务类型
        Inven,      // 盘点单
        OutShop,    // 选择门店
        OutDep,     // 本店（固定）
        InShop,     // 随门店改变的仓库
        InDep,      // 随业务类型改变的仓库
        ShopSupp,   // 供应商
        ProdTemp,   // 商品模板
        RelateSID,  // 关联单据
        RelateNo    // 关联单号
    }
}
