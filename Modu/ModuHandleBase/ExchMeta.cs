/*
 * A single-property meta carrying ExchNo, which is empty by default.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 交易单号（扫码、第三方支付时传给支付平台）
    public class ExchMeta : BaseMeta
    {
        public string ExchNo { get; set; } = "";
    }
}
