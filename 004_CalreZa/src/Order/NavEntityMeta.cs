/*
 * Holds the tabs of the order detail navigation bar, each with a label, a numeric Type and an
 * active flag. CreateEntity builds the default bar; the detail widget later clears ItemList and
 * re-adds tabs with the same Add methods.
 */
using ModuBase;
using TorteRia.Extend;

namespace CalreZa.Order
{
    //导航条目列表
    class NavEntityMeta : BaseMeta
    {
        public BaseMetaList<ItemMeta> ItemList { get; set; }

        public class ItemMeta : BaseMeta
        {
            public string Name { get; set; }
            public int Type { get; set; }
            public bool IsActive { get; set; }
        }

        public static NavEntityMeta CreateEntity()
        {
            NavEntityMeta Entity = new NavEntityMeta();
            Entity.ItemList = new BaseMetaList<ItemMeta>();
            // Default tab order is products, payment, gifts, order.
            Entity.AddProd();
            Entity.AddPay();
            Entity.AddGive();
            Entity.AddOrder();
            return Entity;
        }
    
        public void AddProd()
        {
            // Only the products tab sets IsActive, so after any rebuild it is the one active tab.
            ItemList.Add(new ItemMeta
            {
                Name = "商品",
                Type = 0,
                IsActive = true
            });
        }

        public void AddPay()
        {
            ItemList.Add(new ItemMeta
            {
                Name = "支付",
                Type = 2,
            });
        }

        public void AddGive()
        {
            ItemList.Add(new ItemMeta
            {
                Name = "赠送",
                Type = 3,
            });
        }

        public void AddOrder()
        {
            ItemList.Add(new ItemMeta
            {
                Name = "订单",
                Type = 4,
            });
        }
    }
}
