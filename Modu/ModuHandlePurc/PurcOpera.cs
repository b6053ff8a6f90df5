/*
 * Shared purchase helpers: code-to-label maps for states, delivery and stock types, plus document
 * numbers and timestamps.
 */
using System;
using ModuBase;

namespace ModuHandlePurc
{
    // 采购公共：状态、类别说明与单号
    public static class PurcOpera
    {
        public static smap GetOrderStateMap()
        {
            // Keys are the numeric values stored in state columns; "1" matches
            // PurcOrderState.Confirm.
            return new smap("0", "未确认", "1", "确认完成");
        }

        public static smap GetArriveStateMap()
        {
            // "2" is what confirming a fully arrived order stores in ArriveState.
            return new smap("0", "未到货", "1", "部分到货", "2", "到货完成");
        }

        public static smap GetPayStateMap()
        {
            return new smap("0", "未付款", "1", "部分付款", "2", "付款完成");
        }

        public static smap GetDeliveryTypeMap()
        {
            return new smap("0", "物流", "1", "快递", "2", "送货上门", "3", "自提");
        }

        public static smap GetStorTypeMap()
        {
            return new smap("0", "采购入库", "1", "采购退货", "2", "采购优惠");
        }

        // 单号：前缀 + 时间
        public static string NewExchNo(string Head)
        {
            // The number is the prefix plus a 15-digit time down to milliseconds, e.g. "FK"
            // followed by 15 digits.
            return Head + DateTime.Now.ToString("yyMMddHHmmssfff");
        }

        public static string GetTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
