/*
 * Typed list of flavour options. GetTastName joins names with commas and adds *qty above one, so
 * Spicy with 2 and Salt with 1 give "Spicy*2,Salt".
 */
using ModuBase;

namespace ModuHandleBase
{
    public class ProdTastItemList : BaseMetaList<ProdTastItemMeta>
    {
        public ProdTastItemList()
        {
        }

        public ProdTastItemList(vmap Data) : base(Data)
        {
        }

        // 口味名，多份的带份数
        public string GetTastName()
        {
            return Tovstring(s => s.TastQty > 1 ? s.Item + "*" + s.TastQty : s.Item).ToStr(",");
        }
    }
}
