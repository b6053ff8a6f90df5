/*
 * One Dict_PayType row. The Info constructor copies a query row with SetValue. The empty
 * constructor serves types built in code, such as the cash default. PayMode and InterMode decide
 * how the till handles the type.
 */
using ModuBase;

namespace ModuHandlePay
{
    // 付款方式：Dict_PayType；MutexPay 不能同单使用的付款方式（逗号分隔），LimitAmt 单笔上限（0 不限），IsSurplus 可高于应付且不找零
    public class PayTypeMeta : BaseMeta
    {
        public string PayNo { get; set; } = "";
        public string PayName { get; set; } = "";
        public bool IsQuick { get; set; }
        public PayInterMode InterMode { get; set; }
        public PayModeType PayMode { get; set; }
        public bool IsSurplus { get; set; }
        public string MutexPay { get; set; } = "";
        public double LimitAmt { get; set; }

        public PayTypeMeta()
        {
        }

        public PayTypeMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
