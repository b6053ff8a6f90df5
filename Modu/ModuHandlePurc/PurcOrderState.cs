namespace ModuHandlePurc
{
    // 单据状态：到货、退货、付款单保存后未确认为 Save；确认（入库、退货、付款）后为 Confirm，
    // 代码里也写作 Audit、确认完成，同一个值
    public enum PurcOrderState
    {
        Save = 0,
        Confirm = 1,
        Audit = 1,
        确认完成 = 1,
    }
}
