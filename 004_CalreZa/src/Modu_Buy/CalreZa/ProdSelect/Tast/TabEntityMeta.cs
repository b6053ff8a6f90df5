/*
 * Turns a string map into selectable tab items, one per entry, with the key as SID and the value
 * as ProdName, and marks the top item as selected.
 */
using System.Collections.Generic;
using ModuBase;
using ModuInterTake;

namespace CalreZa.Tast
{
    class TabEntityMeta : BaseMeta
    {
        public class ItemMeta : BaseMeta
        {
            public string SID { get; set; }
            public string ProdName { get; set; }
            public bool IsSelect { get; set; }
        }

        public class ItemList : BaseMetaList<ItemMeta>
        {
        }

        public TabEntityMeta()
        {
        }

        public TabEntityMeta(smap Info)
        {
            Data = new ItemList();
            foreach (KeyValuePair<string, string> Item in Info.each())
            {
                Data.Add(new ItemMeta() { SID = Item.Key, ProdName = Item.Value });
            }
            // Only the top item starts selected; the others keep IsSelect false.
            Data.GetTop().IsSelect = true;

        }
        public ItemList Data { get; set; }
    }
}
