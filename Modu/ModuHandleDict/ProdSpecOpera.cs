/*
 * Collapses products that share a SpecNo to a single entry, keeping input order.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleDict
{
    // 规格商品：同一 SpecNo 的商品只列第一个（标为 IsSpec）
    public class ProdSpecOpera
    {
        public ProdSpecOpera(ConnectManag Connect)
        {
        }

        public ProdList ChangeProdSpec(ProdList List)
        {
            ProdList Result = new ProdList();
            vstring Spec = new vstring();
            foreach (ProdMeta Item in List.each())
            {
                // A product with no SpecNo is always kept. For example, A(S1), B(S1), C("") gives
                // A marked IsSpec, then C.
                if (Item.SpecNo == "") { Result.Add(Item); continue; }
                if (Spec.find(Item.SpecNo)) continue;
                Spec.Add(Item.SpecNo);
                Item.IsSpec = true;
                Result.Add(Item);
            }
            return Result;
        }
    }
}
