/*
 * Wraps a product's Tast records so they can be selected. TastEntityMeta copies one
 * ProdTastInfoMeta group and turns its items into TastItemMeta objects with an IsSelect flag.
 * TastEntityList holds all groups of one product, collects the selected items and checks required
 * groups. TastItemList.GetTastList converts items back to ProdTastItemMeta and carries TastQty
 * over. TotalEntityMeta holds the base price, the price including selected items and the text
 * summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModuBase;
using ModuHandleBase;
namespace CalreZa.Tast
{
    class TastEntityMeta : ProdTastInfoMeta
    {
        /// <summary>
        /// A count kept per group; GetSelectTast copies it onto the selected items of ManyNum
        /// groups.
        /// </summary>
        public int TastQty { get; set; }

        public TastItemList Data { get; set; }

        public TastEntityMeta()
        { 
        }

        public TastEntityMeta(ProdTastInfoMeta Tast)
        {
            SetValue(Tast);
            var Item = new TastItemList();
            foreach (var s in Tast.ItemList.each())
            {
                // Each item is built from its source item's GetValue() result.
                Item.Add(new TastItemMeta(s.GetValue()));
            }
            Data = Item;
        }

        public class TastItemMeta : ProdTastItemMeta
        {
            public Boolean IsSelect { get; set; }

            /// <summary>
            /// True for items that add a positive price.
            /// </summary>
            public Boolean IsPrice { get { return Price > 0; } }

            public TastItemMeta()
            { 
            }

            public TastItemMeta(smap item)
            {
                SetValue(item);
            }
        }

        public class TastItemList : BaseMetaList<TastItemMeta>
        {
            public TastItemList()
            { 
            }

            public TastItemList(vmap Data)
            {
                foreach(var s in Data.each())
                {
                    this.Add(new TastItemMeta(s));
                }
            }

            public ProdTastItemList GetTastList()
            {
                ProdTastItemList Data = new ProdTastItemList();
                foreach(var s in this.each())
                {
                    var d = new ProdTastItemMeta(s.GetValue());
                    // TastQty is assigned after the value copy, so the item's current count is
                    // carried over.
                    d.TastQty = s.TastQty;
                    Data.Add(d);
                }
                return Data;                
            }
        }  
    }

    class TastEntityList : BaseMetaList<TastEntityMeta>
    {
        public String ProdName;

        public TastEntityMeta.TastItemList GetSelectTast()
        {
            var Data = new TastEntityMeta.TastItemList();
            BaseMetaList<TastEntityMeta.TastItemMeta> Item;
            foreach(var s in this.each())
            {
                // Takes this group's selected items. In a ManyNum group each of them gets the
                // group's TastQty, or 1 when that is 1 or less, so TastQty 3 sets 3 and 0 sets 1.
                Item = s.Data.Where(t => t.IsSelect);
                if (s.ManyNum)
                {
                    Item.ForEach(t => t.TastQty = s.TastQty > 1 ? s.TastQty : 1);
                }
                Data.AddRange(Item);
            }

            return Data;
        }   

        /// <summary>
        /// A Must group with no selected item fails the check. The message names the product only
        /// when ProdName is set, which NewTastItem does from the product's name.
        /// </summary>
        public Boolean VerifMust(out String Err)
        {
            Err = "";         
            foreach(var s in this.each())
            {
                if (s.Must)
                {
                    if (s.Data.Where(t => t.IsSelect).size() == 0)
                    {                        
                        Err = "";
                        if (!sys.IsNullOrEmpty(ProdName)) { Err = "商品 " + ProdName + " "; }
                        Err += "必须选择一个" + s.TastName + "!";                      
                        return false;
                    }
                }
            }

            return true;
        }
    }

    /// <summary>
    /// TastPrice already includes ProdPrice, as TaskProdHandle computes it as the base plus the
    /// prices of the selected items.
    /// </summary>
    class TotalEntityMeta : BaseMeta
    {
        public String TastInfo { get; set; }

        public Double ProdPrice { get; set; }

        public Double TastPrice { get; set; }     
    }
}
