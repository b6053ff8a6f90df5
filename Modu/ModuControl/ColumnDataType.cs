namespace ModuControl
{
    // 列显示格式
    public enum ColumnDataType
    {
        Date,
        DateTime,
        Double,
        IntQty,
        Money,
        Money4,
        RmbPrice,
    }
}
