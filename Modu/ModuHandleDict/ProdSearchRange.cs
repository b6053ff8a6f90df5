namespace ModuHandleDict
{
    // 查找范围：Null 只认编号/条码，允许模糊 时名称、拼音包含也算
    public enum ProdSearchRange
    {
        Null = 0,
        允许模糊 = 1,
    }
}
