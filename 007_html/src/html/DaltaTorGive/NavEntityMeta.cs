/*
 * Holds the tab bar for the gift page. Add appends key/name tabs, SetActive switches the selected
 * tab, and the computed properties give the view its column class and whether the product tab is
 * on. ItemList must be assigned before Add or SetActive is called.
 */
using ModuBase;
using System.Linq;
using static DaltaTorGive.NavEntityMeta;

namespace DaltaTorGive
{
    /// <summary>
    /// 措辞页签实体元数据
    /// </summary>
    class NavEntityMeta : BaseMeta
    {
        /// <summary>
        /// 措辞页签列表
        /// </summary>
        public BaseMetaList<NavItemMeta> ItemList { get; set; }
        /// <summary>
        /// 动态筛选
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// 存在商品选项激活
        /// </summary>
        public bool IsFilter
        {
            // True only when a tab keyed "ProdView" exists and is active. A null list gives false.
            get { return ItemList != null && ItemList.Where(s => s.Kay == "ProdView" && s.IsActive).size() > 0; }
        }

        /// <summary>
        /// 页签宽度
        /// </summary>
        public string TabCol
        {
            get
            {
                // Builds the column class from the tab count. For example, three tabs give
                // "col-3".
                return ItemList != null ? "col-" + ItemList.size().ToString() : "";
            }
        }

        /// <summary>
        /// 追加措辞页签
        /// </summary>
        /// <param name="Info">追加信息</param>
        public void Add(smap Info)
        {
            foreach (var item in Info.each())
            {
                // Each map entry becomes one tab, with its key kept in Kay and its value shown as
                // Name.
                ItemList.Add(new NavItemMeta { Kay = item.Key, Name = item.Value });
            }
            // A lone tab becomes active automatically. The check looks at the whole list, so once
            // it holds two or more tabs a later Add changes no activation.
            if (ItemList.size() == 1) ItemList.GetTop().IsActive = true;
        }

        /// <summary>
        /// 设置激活的措辞页签
        /// </summary>
        /// <param name="Kay">措辞键</param>
        public void SetActive(string Kay)
        {
            foreach (var item in ItemList.each())
            {
                // Only tabs with the matching key end up active and every other tab is cleared. An
                // unknown key leaves no tab active.
                if (item.Kay == Kay)
                {
                    item.IsActive = true;
                } else
                {
                    item.IsActive = false;
                }
            }
        }

        /// <summary>
        /// 措辞页签元数据
        /// </summary>
        public class NavItemMeta : BaseMeta
        {
            /// <summary>
            /// 措辞键
            /// </summary>
            public string Kay { get; set; }
            /// <summary>
            /// 措辞名
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// 是否选中
            /// </summary>
            public bool IsActive { get; set; }
        }
    }
}
