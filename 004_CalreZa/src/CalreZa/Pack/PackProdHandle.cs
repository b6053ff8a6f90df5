/*
 * Manages the product choices inside a package. InitData loads the package's slots, resolves each
 * slot's product range into candidate products, and stores the result as state that later calls
 * read and change. AddQty and SubQty adjust one candidate's quantity while keeping each slot's
 * total at or below its Qty. VerifPackProd requires every slot's total to equal its Qty, and
 * GetPackProd flattens the chosen candidates into a new PackProdList. InitData must run before the
 * other methods, because m_PackProd is only assigned there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModuData;
using ModuBase;
using ModuConfig;
using ModuHandleDict;
using ModuHandleMarket;
using ModuHandleBase;
namespace CalreZa.Pack
{
    class PackProdHandle
    {
        private ProdPackOpera m_PackOpera;

        private ProdSelectOpera m_ProdSelect;

        /// <summary>
        /// Holds the slots of the package last loaded by InitData and is null until InitData has
        /// run.
        /// </summary>
        private PackEntityList m_PackProd;

        public PackProdHandle(ConnectManag Connect)
        {
            m_PackOpera = new ProdPackOpera(Connect);
            m_ProdSelect = new ProdSelectOpera(Connect);
        }

        public void InitData(PackInfoMeta PackInfo)
        {
            var Data = new PackEntityList();
            var Pack = m_PackOpera.GetPackProdList(PackInfo.PackNo);            
            foreach (var s in Pack.each())
            {
                PackEntityMeta Meta = new PackEntityMeta(s.GetValue());
                Meta.ProdList = new PackEntityMeta.ItemList(m_ProdSelect.GetProdSelect(s.ProdRange).ToVmap());
                // A slot with a single candidate leaves no choice, so it is marked fixed and that
                // candidate receives the whole slot quantity at once; for example, a slot with Qty
                // 2 and one candidate starts with that candidate at 2.
                if (Meta.ProdList.size() == 1)
                {
                    Meta.IsFixed = true;
                    Meta.ProdList.ForEach(t => t.IsFixed = true);
                    Meta.ProdList.ForEach(t => t.Qty = Meta.Qty);
                }
                Data.Add(Meta);
            }
            // The field is replaced only after the loop finishes, so the previous package's slots
            // stay in place until the new list is complete.
            m_PackProd = Data;
        }

        public PackEntityList GetViewData()
        { 
            return m_PackProd;
        }

        /// <summary>
        /// Finds the slot by PID and the candidate by ProdNo, and returns false with an empty Err
        /// if either one is missing.
        /// </summary>
        public Boolean AddQty(String PID,String ProdNo, out String Err)
        {
            Err = "";
            var Pack = m_PackProd.FindItem(s => s.PID == PID);
            if (Pack == null) return false;
            var Prod = Pack.ProdList.FindItem(s => s.ProdNo == ProdNo);
            if (Prod == null) return false;

            // A single candidate may never reach more than the slot's whole quantity.
            if (Prod.Qty >= Pack.Qty)
            {
                Err = " 只能选择 " + Pack.Qty + " 个商品 ";
                return false;
            }
            // Remain is the quantity the slot still allows. With Qty 3 and 2 already picked,
            // Remain is 1 and the step adds 1. With fractional quantities, a remainder below 1 is
            // added as it is, so Qty 2.5 with 2 picked adds 0.5 and the total lands exactly on
            // Qty.
            var Remain = Pack.Qty - Pack.ProdList.GetSum(s => s.Qty);
            if (Remain <= 0)
            {
                Err = " 只能选择 " + Pack.Qty + " 个商品 ";
                return false; 
            }
            if (Remain >= 1)
            {
                Prod.Qty += 1;
            }
            else
            {
                Prod.Qty += Remain;
            }
            return true;
        }

        public Boolean SubQty(String PID, String ProdNo)
        {
            var Pack = m_PackProd.FindItem(s => s.PID == PID);
            if (Pack == null) return false;
            var Prod = Pack.ProdList.FindItem(s => s.ProdNo == ProdNo);
            if (Prod == null) return false;

            // Returns false when the quantity is already zero. The clamp below keeps a fractional
            // quantity such as 0.5 from going negative.
            if (Prod.Qty <= 0) return false;
            Prod.Qty -= 1;
            if (Prod.Qty < 0) Prod.Qty = 0;
            return true;
        }

        public Boolean VerifPackProd(out String Err)
        {
            Err = "";
            foreach(var s in m_PackProd.each())
            {
                // Every slot must be filled exactly, so both under-filled and over-filled slots
                // fail, and the first mismatch ends the check.
                if (s.ProdList.Where(t => t.Qty > 0).GetSum(t => t.Qty) != s.Qty)
                {
                    Err = "商品数量不匹配";
                    return false;
                }
            }
            return true;
        }

        public PackProdList GetPackProd()
        {
            PackProdList Data = new PackProdList();
            // Idx counts across all slots, so the PIDs run 0, 1, 2 over the whole result rather
            // than restarting per slot. Candidates with a zero quantity are left out.
            var Idx = 0;
            foreach (var s in m_PackProd.each())
            {
                var List = s.ProdList.Where(t => t.Qty > 0);
                foreach (var d in List.each())
                {
                    var Item = new PackProdMeta();
                    Item.PID = Idx++.ToStr();
                    Item.ProdNo = d.ProdNo;
                    Item.Qty = d.Qty;
                    Item.Price = d.Price;
                    Data.Add(Item);
                }
            }
            return Data;
        }
    }
}
