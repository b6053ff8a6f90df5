using ModuBase;

namespace ModuHandleRare
{
    // 交接单明细（即各支付方式的上缴）
    public class RareShiftDetailMeta : RareShiftCashMeta
    {
    }
}
