/*
 * Keeps one purchase plan in memory and lets views load, build, edit, check and save it. The plan
 * has a master record, its detail rows and its source records. It comes either from a stored order
 * through ReadData or from calculation through ImportData, and AddManuaProd then merges further
 * rows by ProdNo. The Get methods turn the detail rows into view data enriched with stock, product
 * and supplier fields, and the Set methods edit one row chosen by ProdNo. VerifOrder checks the
 * plan, and SaveOrder writes the master, the sources and only the rows with a positive quantity.
 */
using System.Collections.Generic;
using System.Linq;
using ModuData;
using ModuBase;
using ModuControl;
using ModuViewBind;
using ModuViewForm;
using ModuServiceView;
using ModuServiceControl;
using ModuHandleBase;
using ModuHandleNeed;
using ModuHandlePrice;
using ModuHandlePurc;

namespace ModuServiceViewPurc
{
    //采购计划操作
    class PurcPlanHandle
    {
        private ProdOpera    m_ProdOpera;      //商品公共操作
        private PriceCalcu   m_PriceCalcu;     //商品价格计算
        private StoreOprea   m_StoreOprea;     //仓存公共操作
        private PurcSuppOpera m_SuppOpera;     //采供应商操作
        private PurcPlanOrder m_OrderOpera;    //采购计划操作 
        private PurcPlanCalcu m_CalcuOpera;    //采购计划计算
        private PurcPriceOpera m_PurcPrice;    //采购进价操作   

        private PurcPlanMasterMeta m_MasterInfo;               //当前操作对象主单
        /// <summary>
        /// These start empty so the list and summary methods work before any data is read or
        /// imported.
        /// </summary>
        private PurcPlanDetailList m_DetailList= new PurcPlanDetailList();   //当前操作对象明细单
        private PurcPlanSourceList m_SourceList= new PurcPlanSourceList();   //当前操作对象来源单
        /// <summary>
        /// Set by ImportData and reused by AddManuaProd when it fills in suppliers for new rows.
        /// </summary>
        private string m_DefaultSuppNo = "";                   //默认供应商编号

        //*********************************************************************************
        public PurcPlanHandle(ConnectManag Connect)
        {
            m_ProdOpera   = new ProdOpera (Connect);    
            m_PriceCalcu  = new PriceCalcu(Connect);
            m_StoreOprea  = new StoreOprea(Connect);
            m_SuppOpera   = new PurcSuppOpera(Connect);       
            m_OrderOpera  = new PurcPlanOrder(Connect);
            m_CalcuOpera  = new PurcPlanCalcu(Connect);
            m_PurcPrice   = new PurcPriceOpera(Connect);                       
            // A new master exists from the start so ImportData can set ShopNo without a prior
            // ReadData.
            m_MasterInfo  = m_OrderOpera.NewMasterMeta();
        }

        /// <summary>
        /// 从服务器读取数据
        /// </summary>
        public void ReadData(string SID)
        {
            // Replaces all three parts with the stored order and leaves m_DefaultSuppNo as it was.
            m_MasterInfo  = m_OrderOpera.GetOrderInfo(SID);
            m_DetailList  = m_OrderOpera.GetOrderDetail<PurcPlanDetailList>(SID);
            m_SourceList  = m_OrderOpera.GetSourceList(SID);
        }

        /// <summary>
        /// 计算数据源
        /// </summary>
        public void ImportData(string PurcShop,string SuppNo, PurcSourceMasterList SourceMaster)
        {
            m_DefaultSuppNo     = SuppNo;            //设置默认供应商
            // AddManuaProd later uses the shop set here for its calculation and its prices.
            m_MasterInfo.ShopNo = PurcShop;          //设置计算门店
            m_SourceList        = SourceMaster.GetSourceList();
            // The detail and source lists are replaced, not merged, so earlier rows are dropped.
            m_DetailList        = m_CalcuOpera.GetPlanDetail(PurcShop, SourceMaster);
            // Supplier information is filled in by product number with SuppNo as the default.
            // Price is then filled from the shop's purchase price before the amount is computed.
            m_SuppOpera.ExtendSuppInfo<PurcPlanDetailMeta>(m_DetailList, "ProdNo", m_DefaultSuppNo);
            m_PriceCalcu.ExtendProdPrice<PurcPlanDetailMeta>(m_DetailList,PurcShop,"PurcPrice","ProdNo","Price");
            // For example, PurcQty 12 at Price 3.5 gives PurcAmt 42.
            m_DetailList.ForEach(s => s.PurcAmt = s.PurcQty * s.Price);

        }

        public void AddManuaProd(PurcSourceMasterList SourceMaster)
        {
            // Source records from SourceMaster are added only when the list holds no manual-source
            // record yet, so later manual additions append no further sources.
            PurcPlanSourceMeta nItem = m_SourceList.Where(s => s.SourType == PurcSourType.ManuaSour).GetTop();
            if (nItem == null) { m_SourceList.AddRange(SourceMaster.GetSourceList()); }

            PurcPlanDetailList nDetailList = m_CalcuOpera.GetPlanDetail(m_MasterInfo.ShopNo, SourceMaster);

            m_SuppOpera.ExtendSuppInfo<PurcPlanDetailMeta>(nDetailList, "ProdNo", m_DefaultSuppNo);
            m_PriceCalcu.ExtendProdPrice<PurcPlanDetailMeta>(nDetailList, m_MasterInfo.ShopNo, "PurcPrice", "ProdNo", "Price");
            

            // Existing rows are indexed by ProdNo so that a new row for a product already planned
            // is folded into that row instead of added.
            map<string, PurcPlanDetailMeta> nProdInfo = m_DetailList.ToMap(s => s.ProdNo);
            foreach (var item in nDetailList.each())
            {
                // A manual row's purchase quantity is its manual quantity. Suppose product A
                // already has ManuaQty 0, PurcQty 10 and PurcAmt 50, and a new A row has ManuaQty
                // 4 at Price 5. The existing row becomes ManuaQty 4, PurcQty 14 and PurcAmt 70,
                // and keeps its own Price.
                item.PurcQty = item.ManuaQty;
                item.PurcAmt = item.PurcQty * item.Price;
                if (nProdInfo.find(item.ProdNo))
                {
                    nProdInfo[item.ProdNo].ManuaQty += item.ManuaQty;
                    nProdInfo[item.ProdNo].PurcQty  += item.PurcQty;
                    nProdInfo[item.ProdNo].PurcAmt  += item.PurcAmt;
                }
                else
                {
                    m_DetailList.Add(item);
                }
            }
        }

        //设置订单主信息
        public void SetMasterInfo(smap Info)
        {
            m_MasterInfo.SetValue(Info);
        }

        public PurcPlanMasterMeta GetMasterInfo()
        {
            return m_MasterInfo;
        }

        /// <summary>
        /// 获取商品数据 含有库存量
        /// </summary>
        public vmap GetListProdData()
        {           
            vmap nVmap = m_DetailList.ToVmap();
            // Adds stock quantity for the master's shop, plus product name, type and unit, as
            // extra columns on the converted rows.
            m_StoreOprea.ExtendShopStore(m_MasterInfo.ShopNo, nVmap, "ProdNo", "StockQty");
            m_ProdOpera.ExtendProdInfo(nVmap, "ProdName,ProdType,ProdUnit", "ProdNo");
            return nVmap;
        }

        /// <summary>
        /// 供应商汇总
        /// </summary>
        public vmap GetListSuppData()
        {
            // Groups rows by SuppNo over Price times PurcQty, not the stored PurcAmt, and lays
            // them out as SuppNo and PurcSum columns. Supplier details are then joined on SuppNo.
            vmap nGroup = m_DetailList.GroupBy(s=> s.SuppNo, s => s.Price * s.PurcQty).Tosmap(s=>s,s=>s.ToStr()).ToVmap("SuppNo", "PurcSum");
            nGroup.AddExtend("SuppNo", m_SuppOpera.GetSuppList("").ToVmap());
            return nGroup;
        }
        public vmap GetListPriceData(string ProdNo)
        {          
            return m_PurcPrice.GetLogPrice(ProdNo);
            
        }

        //===============================================
        public void DellPurcProd(string ProdNo)
        {
            // Removes every row with that ProdNo.
            m_DetailList.RemoveWhere(s => s.ProdNo == ProdNo);
        }

        /// <summary>
        /// This setter and the three after it change only the first row with that ProdNo and ignore
        /// an unknown ProdNo. They leave the other fields untouched, so PurcAmt is not recomputed.
        /// </summary>
        public void SetPurcQty(string ProdNo, double Qty)
        {
            BaseMetaList<PurcPlanDetailMeta> nItem = m_DetailList.Where(item => item.ProdNo == ProdNo);
            if (nItem.size() == 0) return;
            nItem[0].PurcQty = Qty;
        }

        public void SetPurcPrice(string ProdNo, double Price)
        {
            BaseMetaList<PurcPlanDetailMeta> nItem = m_DetailList.Where(item => item.ProdNo == ProdNo);
            if (nItem.size() == 0) return;
            nItem[0].Price = Price;
        }

        public void SetPurcAmt(string ProdNo, double Amt)
        {
            BaseMetaList<PurcPlanDetailMeta> nItem = m_DetailList.Where(item => item.ProdNo == ProdNo);
            if (nItem.size() == 0) return;
            nItem[0].PurcAmt = Amt;
        }

        public void SetSuppNo(string ProdNo, string SuppNo)
        {
            BaseMetaList<PurcPlanDetailMeta> nItem = m_DetailList.Where(item => item.ProdNo == ProdNo);
            if (nItem.size() == 0) return;
            nItem[0].SuppNo = SuppNo;
        }

        //=========================验证数据与保存数据==================  
        public bool VerifOrder(out string Err)
        {
            // Checks run in order, and the first one that fails sets Err and returns false. An
            // audited plan is refused before anything else.
            Err = "";
            if (m_MasterInfo.AuditFlag == AuditState.Audited)
            {
                Err = "该单已经审核无法修改！";
                return false;
            }

            if (m_MasterInfo.ShopNo == "")
            {
                Err = "请先选择采购门店！";
                return false;
            }

            if (m_DetailList.size() == 0)
            {
                Err = "请先设置要采购的商品！";
                return false;
            }

            // A zero total quantity fails, so a plan whose rows are all zero is refused even
            // though rows exist.
            if (m_DetailList.GetSum(item => item.PurcQty) == 0)
            {
                Err = "采购数量必须大于0！";
                return false;
            }

            // Names the first row without a supplier by its product name.
            PurcPlanDetailMeta nItem = m_DetailList.Where(s => s.SuppNo == "").GetTop();
            if (nItem != null)
            {
                Err = "商品 " + nItem.ProdName + " 没有设置供应商！";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 保存订单
        /// </summary>
        public bool SaveOrder()
        {
            // VerifOrder is not called here. Rows with PurcQty of zero or less are left out of the
            // saved detail, while the source list is saved whole.
            return m_OrderOpera.SaveOrder(m_MasterInfo, m_SourceList, m_DetailList.Where<PurcPlanDetailList>(s => s.PurcQty > 0));
        }

    }
}
