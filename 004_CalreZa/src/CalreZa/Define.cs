/*
 * Declares two contracts for adding products to a sale: one adds a ProdMeta by quantity and runs a
 * text search, the other also accepts a ProdTastItemList, or a pack with its PackProdList.
 */
using ModuHandleBuy;
using ModuHandleDevice;
using NorleZo;
using TorteRia;

namespace CalreZa
{
    interface IProdSelectData
    {
        void AddProdItem(ModuHandleBase.ProdMeta Info, double Qty);
        void SearchProd(string Search);
    }

    interface IProdDetailData
    {
        void AddProdItem(ModuHandleBase.ProdMeta Info, double Qty);
        void AddProdItem(ModuHandleBase.ProdMeta Info, ModuHandleBase.ProdTastItemList Tast, double Qty);
        void AddPackItem(ModuHandleBase.PackInfoMeta Info, ModuHandleBase.PackProdList Prod, double Qty);
    }
}
