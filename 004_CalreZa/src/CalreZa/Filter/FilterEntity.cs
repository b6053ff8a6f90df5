/*
 * Holds the data for a search screen: a keyboard entry whose enter key is labelled for searching,
 * and a list of products that each carry a gallery image and a selection flag. ItemList can be
 * built from a ProdList, and SetSelect moves the selection to a given product number.
 */
using System;
using System.Drawing;
using ModuBase;
using DalsaRio;
using ModuHandleBase;
namespace CalreZa.Filter
{
    class FilterEntityMeta : KeyBoardEntityMeta
    {
        public FilterEntityMeta()
        {
            // Replaces the inherited enter-key caption with the search label.
            this.EnterName = "搜索";
        }

        public Boolean IsEmpty { get { return ProdList != null && ProdList.size() > 0; } }

        public ItemList ProdList { get; set; }

        public class ItemMeta : ProdMeta
        { 
            public Image GalleryImg { get; set; }

            public Boolean IsSelect { get; set; }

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

            public ItemList(ProdList Data)
            {
                // Each source product is added through its GetValue() result rather than as the
                // source object itself.
                foreach (var s in Data.each())
                {
                    this.Add(s.GetValue());
                }
            }

            /// <summary>
            /// Sets IsSelect on every item whose ProdNo equals the argument and clears it on all
            /// other items, so an unknown ProdNo leaves nothing selected.
            /// </summary>
            public void SetSelect(String ProdNo)
            { 
                foreach(var s in this.each())
                {
                    s.IsSelect = s.ProdNo == ProdNo;
                }
            }
        }
    }
}
