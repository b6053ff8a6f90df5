/*
 * Bindable wrapper around a shop list. Each ShopMeta is copied into a ShopItemMeta that adds an
 * IsSelect flag, and ShopEntityMeta exposes the resulting list as ShopList.
 */
using System.Windows.Forms;

using ModuBase;
using ModuConfig;

using TorteRia;
using ModuInterCard;
using ModuControl;
using ModuViewBox;
using ModuHandleBase;

namespace DalsaRio
{
    class ShopEntityMeta : BaseMeta
    {
        public class ShopItemMeta : ShopMeta
        {
            public bool IsSelect
            {
                get;
                set;
            }

            public ShopItemMeta()
            {

            }

            public ShopItemMeta(ShopMeta Info)
            {
                // Copies the source shop's values in through GetValue and SetValue.
                SetValue(Info.GetValue());
            }
        }

        public class ShopItemList : BaseMetaList<ShopItemMeta>
        {
            public ShopItemList()
            {

            }

            /// <summary>
            /// Creates one item per shop, in the order the source list enumerates them.
            /// </summary>
            public ShopItemList(ShopList Data)
            {
                foreach (var Info in Data.each())
                {
                    Add(new ShopItemMeta(Info));
                }
            }
        }

        public ShopItemList ShopList
        {
            get;
            set;
        }

        public ShopEntityMeta()
        {

        }
    }
}
