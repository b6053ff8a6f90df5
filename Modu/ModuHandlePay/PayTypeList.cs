/*
 * Typed list of payment types, filled from Dict_PayType rows by GetPayTypeList.
 */
using ModuBase;

namespace ModuHandlePay
{
    public class PayTypeList : BaseMetaList<PayTypeMeta>
    {
    }
}
