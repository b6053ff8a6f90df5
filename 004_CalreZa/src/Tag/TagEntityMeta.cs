/*
 * Turns a tag plan into a display entity with a type label and one item per key of the plan's item
 * map, which SetActive marks as chosen.
 */
using ModuBase;
using ModuHandleMarket;

namespace CalreZa.Tag
{
    class TagEntityMeta : TagPlanMeta
    {
        public string TypeName
        {
            get
            {
                return ItemType == TagItemType.Single ? "单选" : "多选";
            }
        }
        public BaseMetaList<ItemMeta> ItemList { get; set; }

        public TagEntityMeta()
        {
        }

        /// <summary>
        /// Items are numbered in map order, so PID runs "0", "1", and so on; only this constructor
        /// creates ItemList.
        /// </summary>
        public TagEntityMeta(TagPlanMeta Plan)
        {
            SetValue(Plan.GetValue());
            ItemList = new BaseMetaList<ItemMeta>();
            int i = 0;
            foreach (var cItem in Plan.GetItemMap().each())
            {
                ItemList.Add(new ItemMeta
                {
                    Value = cItem.Key,
                    PID = BaseExtend.ToStr(i++)
                });
            }
        }

        public class ItemMeta : BaseMeta
        {
            public string PID { get; set; }
            public bool IsActive { get; set; }
            public string Value { get; set; }
        }

        public void SetActive(vstring TagItem)
        {
            // Clearing first makes the active set exactly the items FilterKay picks by Value from
            // TagItem.
            ItemList.ForEach((s) => s.IsActive = false);
            ItemList.FilterKay((s) => s.Value, TagItem)
                    .ForEach((s) => s.IsActive = true);
        }
    }
}
