/*
 * Payment method entity for selection screens, mapping a PayNo to an icon key. The list can be
 * filled from a vmap, from a number and name pair, or from a PayTypeMeta.
 */
using ModuBase;
using ModuHandlePay;

namespace DaltaTorPay
{
    /// <summary>
    /// 实体:支付方式
    /// </summary>
    internal class PayTypeEntityMeta : BaseMeta
    {
        public string PayNo { get; set; }

        public string PayName { get; set; }

        public bool IsSelect { get; set; }

        public string Icon {
            get
            {
                // The fixed numbers are checked before PayTypeOpera.IsPayCode, so a listed number
                // keeps its own icon. Unmatched numbers get "" and therefore IsIcon is false.
                if (PayNo == "Add") return "Add";
                if (PayNo == "0") return "Cash";
                if (PayNo == "1") return "Card";
                if (PayNo == "2") return "Ticket";

                if (PayNo == "9902") return "WxPay";
                if (PayNo == "9901") return "Alipay";
                if (PayNo == "9805") return "Meituan";
                if (PayNo == "9815") return "Douyin";
                if (PayNo == "9910") return "Lcsw";

                if (PayTypeOpera.IsPayCode(PayNo)) return "Code";
                return "";
            }
        }

        public bool IsIcon => Icon != "";
            
        //---------------------------------------

        public PayTypeEntityMeta()
        {
        }

        public PayTypeEntityMeta(smap item)
        {
            SetValue(item);
        }
    }

    /// <summary>
    /// 列表:支付方式
    /// </summary>
    internal class PayTypeEntityList : BaseMetaList<PayTypeEntityMeta>
    {
        public PayTypeEntityList()
        {
        }

        public PayTypeEntityList(vmap Data) : base(Data)
        {
        }

        public void Add(string PayNo, string PayName)
        {
            // Wraps the pair in an smap under the keys PayNo and PayName, and IsSelect stays
            // false.
            Add(new PayTypeEntityMeta(new smap("PayNo", PayNo, "PayName", PayName)));
        }

        public void Add(PayTypeMeta PayType)
        {
            PayTypeEntityMeta Item = new PayTypeEntityMeta();
            // Copies the values from the PayTypeMeta by key.
            Item.SetValue(PayType.GetValue());
            Add(Item);
        }
    }
}
