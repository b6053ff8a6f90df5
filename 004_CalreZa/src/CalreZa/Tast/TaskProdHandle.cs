/*
 * Manages the Tast choices for one product or for the products of a package. InitData builds
 * m_TastMap with one entry per product, a tab per entry and a running total. Later calls switch
 * the selected tab, toggle items in that tab's groups, and recompute the price and text summary
 * from every selected item across all tabs. VerifTast checks that each required group has a
 * choice. One of the InitData overloads must run first, because the map, the tab and the total are
 * only created there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ModuData;
using ModuBase;
using ModuViewBind;
using TorteRia;
using ModuClientView;
using ModuClientControl;
using DalsaRio;
using NorleZo;
using ModuHandleDict;
using ModuHandleBase;
using ModuHandleMarket;
using ModuHandleOrder;
using ModuHandleCard;
using ModuHandlePay;
using ModuInterPay;
using ModuHandleGive;
using ModuHandleBuy;
namespace CalreZa.Tast
{
    class TaskProdHandle
    {
        private ProdOpera m_ProdOpera;

        private TotalEntityMeta m_TotalEntity;

        private TabEntityMeta m_ProdTab;

        /// <summary>
        /// Keyed by ProdNo for a single product and by the package line's PID for a package.
        /// GetViewData and SwitchTast index the map with the selected tab's SID, so tab SIDs must
        /// match these keys.
        /// </summary>
        private map<String, TastEntityList> m_TastMap;

        public TaskProdHandle(ConnectManag Connect)
        {
            m_ProdOpera = new ProdOpera(Connect);
        }


        /// <summary>
        /// Builds one product's Tast groups from the records ProdOpera returns for its ProdTast,
        /// and labels them with the product name so VerifMust can name the product in its message.
        /// </summary>
        private TastEntityList NewTastItem(ProdMeta ProdInfo)
        {
            var Data = new TastEntityList();
            Data.ProdName = ProdInfo.ProdName;
            foreach (var s in m_ProdOpera.GetProdTast(ProdInfo.ProdTast).each())
            {
                Data.Add(new TastEntityMeta(s));
            }
            return Data;
        }

        public TastEntityMeta.TastItemList GetSelectTast()
        {
            var Data = new TastEntityMeta.TastItemList();
            foreach(var s in m_TastMap.each())
            {
                Data.AddRange(s.Value.GetSelectTast());
            }
            return Data;
        }

        private TotalEntityMeta NewTotal(Double Price)
        {
            // TastPrice is the base price plus the price of every selected item across all
            // products, so 12 with selected items at 2 and 1 gives 15. TastInfo joins the Item
            // text of the selected items with commas.
            var Tast = GetSelectTast();
            var Total = new TotalEntityMeta();
            Total.ProdPrice = Price;
            Total.TastPrice = Price + Tast.GetSum(t => t.Price);
            Total.TastInfo = Tast.Tovstring(t => t.Item).ToStr(",");
            return Total;
        }

        public void InitData(ProdMeta ProdInfo)
        {            
            m_TastMap = new map<String, TastEntityList>();
            // A single product always gets exactly one entry and one tab, even when it has no Tast
            // groups.
            m_TastMap.Add(ProdInfo.ProdNo, NewTastItem(ProdInfo));
            m_ProdTab = new TabEntityMeta(m_TastMap.Tosmap(s=>s,s=>s.ProdName));
            m_TotalEntity = NewTotal(ProdInfo.Price);
        }

        public void InitData(PackInfoMeta PackInfo, PackProdList PackProd)
        {
            m_TastMap = new map<string, TastEntityList>();
            foreach (var s in PackProd.each())
            {
                var Prod = m_ProdOpera.FindProdInfo(s.ProdNo);
                // Package lines whose product is unknown or has no ProdTast get no tab. The
                // package price, not the line prices, serves as the base of the total.
                if (Prod == null || sys.IsNullOrEmpty(Prod.ProdTast)) { continue; }
                m_TastMap.Add(s.PID, NewTastItem(Prod));
            }
            m_ProdTab = new TabEntityMeta(m_TastMap.Tosmap(s => s, s => s.ProdName));
            m_TotalEntity = NewTotal(PackInfo.Price);
        }

        public TabEntityMeta GetTabData()
        {
            return m_ProdTab;
        }

        public TotalEntityMeta GetTotalData()
        {
            return m_TotalEntity;
        }

        public String GetProdSelect()
        {
            // Returns the SID of the first tab marked selected. A selected tab must exist, because
            // the result is dereferenced directly.
            return m_ProdTab.Data.FindItem(s=>s.IsSelect).SID;
        }

        public TastEntityList GetViewData()
        {
            var ID = GetProdSelect();
            return m_TastMap[ID];
        }

        public void SwitchProd(String SID)
        {
            foreach(var s in m_ProdTab.Data.each())
            {
                if (s.SID == SID)
                {
                    s.IsSelect = true;
                }
                else
                {
                    s.IsSelect = false;
                }
            }
        }

        public void SwitchTast(String TastNo, String PID)
        {
            var ID = GetProdSelect();
            var TastList = m_TastMap[ID].FindItem(s => s.TastNo == TastNo);
            if (TastList == null) { return; }
            var Tast = TastList.Data.FindItem(s => s.PID == PID);
            if (Tast == null) { return; }
            // In a Multiple group the clicked item toggles freely. In a Must group the clicked
            // item becomes the only selected one and cannot be turned off. In an optional
            // single-choice group, clicking a selected item turns it off, while clicking any other
            // item makes it the only selection. Multiple is checked first, so a group marked both
            // Multiple and Must toggles freely.
            if (TastList.Multiple)
            {
                Tast.IsSelect = !Tast.IsSelect;
            }
            else if(TastList.Must)
            {
                TastList.Data.ForEach(s => s.IsSelect = false);
                Tast.IsSelect = true;
            }
            else
            {
                if (Tast.IsSelect)
                {
                    Tast.IsSelect = false;
                }
                else
                {
                    TastList.Data.ForEach(s => s.IsSelect = false);
                    Tast.IsSelect = true;
                }                
            }
            // The total is recomputed from all tabs, not only the current one, with ProdPrice kept
            // as the base.
            var List = GetSelectTast();
            m_TotalEntity.TastPrice = m_TotalEntity.ProdPrice + List.GetSum(s => s.Price);
            m_TotalEntity.TastInfo = List.Tovstring(t => t.Item).ToStr(",");

        }

        public Boolean VerifTast(out String Err)
        {
            Err = "";
            foreach(var s in m_TastMap.each())
            {
                // Stops at the first product that has an unmet required group, and Err then holds
                // that product's message.
                if (!s.Value.VerifMust(out Err)) return false;
            }
            return true;
        }



    }
}
