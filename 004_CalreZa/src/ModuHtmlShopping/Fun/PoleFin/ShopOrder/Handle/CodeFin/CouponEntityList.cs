/*
 * Holds one coupon row for display: the source object is kept in Item, and the constructor that
 * takes an item gives the row a fresh generated ID. The list type is a typed collection of these
 * rows.
 */
using System;
using ModuBase;

namespace CalreZa.Code
{
    class CouponEntityMeta : BaseMeta
    {
        public BaseMeta Item { get; set; }
        public String ID { get; set; }
        public String ProdNo { get; set; }
        public String Type { get; set; }
        public String Name { get; set; }
        public Double Price { get; set; }
        public Double PayAmt { get; set; }

        public CouponEntityMeta()
        {

        }
        public CouponEntityMeta(BaseMeta Item)
        {
            // The delete handler in CodeFinView finds rows by this ID, so rows built with the
            // empty constructor keep a null ID.
            this.ID = sys.GetSID();
            this.Item = Item;
        }
    }
    class CouponEntityList : BaseMetaList<CouponEntityMeta>
    {
    }
}
