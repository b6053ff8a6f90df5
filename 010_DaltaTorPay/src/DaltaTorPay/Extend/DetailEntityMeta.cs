/*
 * Holds a list of name and value pairs describing the lines of a payment's details.
 */
using ModuBase;


namespace DaltaTorPay.Extend
{
    // 支付明细实体
    class DetailEntityMeta : BaseMeta
    {
        public BaseMetaList<ItemMeta> ItemList { get; set; }

        public class ItemMeta : BaseMeta
        {
            public string Name { get; set; }
            public string Value { get; set; }

            public ItemMeta() { }
        }
    }
}
