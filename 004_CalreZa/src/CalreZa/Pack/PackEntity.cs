/*
 * Models one slot of a package: the slot's required quantity Qty, its candidate products and
 * whether it is fixed. ItemName builds a label from the candidate count and Qty, so 3 candidates
 * with Qty 2 give "3 选 2". CheckCount sums the quantities picked so far across all candidates.
 * ItemList builds an ItemMeta from each row of a vmap, and PackEntityList holds every slot of one
 * package.
 */
using System;
using ModuBase;
using ModuHandleBase;
namespace CalreZa.Pack
{
    class PackEntityMeta : PackProdMeta
    {
        public String ItemName
        {
            get
            {
                return ProdList.size().ToStr() + " 选 " + Qty.ToStr();
            }
        }

        public ItemList ProdList { get; set; }

        /// <summary>
        /// PackProdHandle.InitData sets this when a slot has exactly one candidate.
        /// </summary>
        public Boolean IsFixed { get; set; }

        public double CheckCount
        {
            get
            {
                return ProdList.GetSum(s => s.Qty);
            }
        }

        public PackEntityMeta()
        {
        }

        public PackEntityMeta(smap item)
        { 
            SetValue(item);
        }

        public class ItemMeta : ProdMeta
        { 
            public Double Qty { get; set; }

            public Boolean IsFixed { get; set; }

            /// <summary>
            /// True once the candidate has been given a positive quantity.
            /// </summary>
            public Boolean IsCalc { get { return Qty > 0; } }

            public ItemMeta()
            { 
            }

            public ItemMeta(smap item)
            {
                SetValue(item);
            }
        }

        public class ItemList : BaseMetaList<ItemMeta>
        { 
            public ItemList()
            { 
            }

            public ItemList(vmap Data)
            {
                foreach(var s in Data.each())
                {
                    this.Add(new ItemMeta(s));
                }
            }
        }

    }

    class PackEntityList : BaseMetaList<PackEntityMeta>
    { 
        public PackEntityList()
        { 
        }
    }
}
