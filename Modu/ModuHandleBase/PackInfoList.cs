/*
 * Typed list of set-meal packages built from row maps. ToProdList turns each package into a
 * product entry that carries its number, name and price and is flagged IsPack.
 */
using ModuBase;

namespace ModuHandleBase
{
    public class PackInfoList : BaseMetaList<PackInfoMeta>
    {
        public PackInfoList(vmap Data) : base(Data)
        {
        }

        // 作为商品列出（IsPack，ProdNo 为套餐编号）
        public ProdList ToProdList()
        {
            ProdList List = new ProdList();
            foreach (PackInfoMeta Item in each()) List.Add(new ProdMeta() { ProdNo = Item.PackNo, ProdName = Item.PackName, Price = Item.Price, IsPack = true });
            return List;
        }
    }
}
