/*
 * Holds one purchase-arrival order in memory, a master record and a detail list, between the
 * screen and the order store. The data comes from ReadData (a saved order), ImportData (a purchase
 * order's outstanding quantities) or ManuaData (a source list). The screen then edits rows by PID
 * through SetInQty, SetPrice, SplitProd and SetVenderInfo, and each change recomputes the row
 * amount as Qty times Price. VerifOrder should run before SaveOrder. Confirmation goes by SID
 * only, so it acts on the stored order, not on unsaved edits.
 */
using ModuData;
using ModuHandleDepot;
using ModuHandlePurc;
using ModuBase;
using ModuHandleBase;

namespace ModuServiceViewPurc
{
    //采购到货
    class PurcArriveHandle
    {
        private ShopOpera m_ShopOpera;
        private PurcSuppOpera m_SuppOpera;
        private DepotLocatOpera m_LocatOpera;
        private PurcArriveOrder m_ArriveOrder;
        private PurcSuppOrder m_SuppOrder;
        private SyemOpera m_SyemOpera;

        private PurcStorMasterMeta m_MasterInfo = null;
        private PurcStorDetailList m_DetailList = new PurcStorDetailList();

        public PurcArriveHandle(ConnectManag Connect)
        {
            m_ShopOpera = new ShopOpera(Connect);
            m_SuppOpera = new PurcSuppOpera(Connect);
            m_LocatOpera = new DepotLocatOpera(Connect);
            m_ArriveOrder = new PurcArriveOrder(Connect);
            m_SuppOrder = new PurcSuppOrder(Connect);
            m_SyemOpera=new SyemOpera(Connect);

            // Starts from a fresh master record so ImportData, ManuaData and SetMasterInfo have a
            // record to fill before any order is read.
            m_MasterInfo = m_ArriveOrder.NewMasterMeta();
        }
        //读取数据
        public void ReadData(string SID)
        {
            // Replaces both the master and the detail list, then attaches the stored vendor
            // records to the detail rows.
            m_MasterInfo = m_ArriveOrder.GetOrderInfo(SID);
            m_DetailList = m_ArriveOrder.GetOrderDetail<PurcStorDetailList>(SID);
            //厂家资料
            m_ArriveOrder.ExtendVenderInfo(SID, m_DetailList);
        }
        //导入采购单数据
        public void ImportData(  PurcOrderMasterMeta Master)
        {
            // Only these four master fields are set; the rest keep whatever the current master
            // record holds.
            m_MasterInfo.ShopNo = Master.ShopNo;
            m_MasterInfo.SuppNo = Master.SuppNo;
            m_MasterInfo.PlanSID = Master.PlanSID;
            m_MasterInfo.OrderSID = Master.SID;

            //采购单明细
            BaseMetaList<PurcOrderDetailMeta> PurcDetailList = m_SuppOrder.GetOrderDetail(Master.SID);
            //获取采购单待到货入库数量
            map<string, double> ProdStorNoMap=  m_SuppOrder.GetWaitArriveDetail(Master.SID).GroupBy(s => s.ProdNo, s => s.Qty);
            //明细复制
            m_DetailList.clear();
            PurcStorDetailMeta DetailInfo = null;
            // Each row receives the quantity still expected, computed as ordered minus arrived
            // minus any quantity already waiting on another arrival. For example, 100 ordered, 30
            // arrived and 20 waiting gives 50. A negative result is clamped to 0.
            foreach (PurcOrderDetailMeta PurcDetail in PurcDetailList.each())
            {
                DetailInfo = new PurcStorDetailMeta(PurcDetail.GetValue());
                //PID HouseID Qty Amt ArriveUser ArriveTim
                //数量
                DetailInfo.Qty = PurcDetail.PurcQty - PurcDetail.ArriveQty;
                //已经到采购单入库数量
                if (ProdStorNoMap.find(PurcDetail.ProdNo))
                {
                    //剩余可入库数量
                    DetailInfo.Qty  = DetailInfo.Qty - ProdStorNoMap[PurcDetail.ProdNo];
                }
                // The purchase amount is kept only when the whole ordered quantity is arriving, so
                // any adjusted total survives. For a partial quantity the amount is rebuilt from
                // the unit price.
                if (DetailInfo.Qty < 0)
                    DetailInfo.Qty = 0;
                //金额
                if (sys.IsEqual( DetailInfo.Qty ,PurcDetail.PurcQty)  && PurcDetail.PurcAmt != 0)
                {
                    DetailInfo.Amt = PurcDetail.PurcAmt;//存在价格调整情况
                }
                else
                {
                    DetailInfo.Amt = DetailInfo.Qty * DetailInfo.Price;//当前入库价格
                }
                m_DetailList.Add(DetailInfo);
            }
        }
        //手动录入方式
        public void ManuaData(string SuppNo,PurcSourceMasterMeta Master)
        {
            m_MasterInfo.ShopNo = Master.ShopNo;
            m_MasterInfo.SuppNo = SuppNo;

            //明细复制
            m_DetailList.clear();
            // Rows are numbered "0", "1", "2" and so on in list order. Later PID lookups and
            // SplitProd rely on these numbers.
            int PID = 0;
            PurcStorDetailMeta DetailInfo = null;
            foreach (PurcSourceDetailMeta Detail in Master.DetailList.each())
            {
                DetailInfo = new PurcStorDetailMeta(Detail.GetValue());
                DetailInfo.PID = PID++.ToStr();
                DetailInfo.Qty = Detail.PurcQty;
                DetailInfo.Amt = Detail.PurcAmt;

                m_DetailList.Add(DetailInfo);
            }
        }
        /// <summary>
        /// Copies form values onto the master record; the master must be set before VerifOrder,
        /// which checks DepNo and State.
        /// </summary>
        public void SetMasterInfo(smap Info)
        {
            m_MasterInfo.SetValue(Info);
        }
        public PurcStorMasterMeta GetMasterInfo()
        {
            return m_MasterInfo;
        }
        //计算入库是否允许修改价格
        public bool IsEditPrice()
        {
            //如果存在计划单，并配置不能修改价格
            if (sys.IsNullOrEmpty(m_MasterInfo.PlanSID))
                return true;
            //如果配置关闭直接允许修改
            if (m_SyemOpera.GetConfigBool("PurcArriveEditPrice"))
                return true;
            return false;
        }

        //获取商品相关货位
        public DepotLocatInfoList GetProdLocat()
        {
            // Looks up bin locations in the master's shop for each distinct product in the
            // details.
            return m_LocatOpera.GetProdLocat(m_MasterInfo.ShopNo, m_DetailList.Distinct(s => s.ProdNo));
        }
        //取出列表数据
        public vmap GetListProdData()
        {
            vmap SList = m_DetailList.ToVmap();
            return SList;
        }
        //设置数量
        public void SetInQty(string PID, double Qty)
        {
            // This lookup and the ones in the methods below take the first row with a matching
            // PID. An unknown PID changes nothing, and the getters return 0 or null.
            PurcStorDetailMeta StorInfo = m_DetailList.Where(item => item.PID == PID).GetTop();
            if (StorInfo == null)
                return;
            StorInfo.Qty = Qty;
            StorInfo.Amt = StorInfo.Qty * StorInfo.Price ;
        }
        //设置价格
        public void SetPrice(string PID, double Price)
        {
            PurcStorDetailMeta StorInfo = m_DetailList.Where(item => item.PID == PID).GetTop();
            if (StorInfo == null)
                return;
            StorInfo.Price = Price;
            StorInfo.Amt = StorInfo.Qty * StorInfo.Price ;
        }
        //获取金额
        public double GetAmt(string PID)
        {
            PurcStorDetailMeta StorInfo = m_DetailList.Where(item => item.PID == PID).GetTop();
            if (StorInfo == null)
                return 0;
            return StorInfo.Amt;
        }
        //拆分商品
        public void SplitProd(string PID, double SplitQty)
        {
            PurcStorDetailMeta SourceInfo = m_DetailList.Where(item => item.PID == PID).GetTop();
            if (SourceInfo == null)
                return;
            //入库
            double OldQty = SourceInfo.Qty;
            SourceInfo.Qty = OldQty - SplitQty;
            SourceInfo.Amt = SourceInfo.Qty * SourceInfo.Price;   //当前入库价格

            //拆分
            PurcStorDetailMeta DetailInfo = new PurcStorDetailMeta(SourceInfo.GetValue());
            DetailInfo.Qty = SplitQty;
            // The new PID is one above the largest numeric PID, so rows 0, 1 and 2 give a new row
            // 3.
            DetailInfo.PID = (m_DetailList.GetMax(s => s.PID.ToInt()) + 1).ToStr();   //生成序列 
            DetailInfo.Amt = DetailInfo.Qty * DetailInfo.Price ;  //当前入库价格
            m_DetailList.Add(DetailInfo);
        }



        //获取厂家资料
        public PurcStorVenderMeta GetVenderInfo(string PID)
        {
            PurcStorDetailMeta StorInfo = m_DetailList.Where(item => item.PID == PID).GetTop();
            if (StorInfo == null)
                return null;
            return StorInfo.VenderInfo;
        }
        //设置厂家资料
        public void SetVenderInfo(string PID, PurcStorVenderMeta VenderInfo)
        {
            PurcStorDetailMeta StorInfo = m_DetailList.Where(item => item.PID == PID).GetTop();
            if (StorInfo == null)
                return;
            StorInfo.VenderInfo = VenderInfo;
        }

        //验证单据数据
        public bool VerifOrder(out string Err)
        {
            Err = "";
            if (m_MasterInfo.DepNo == "")
            {
                Err = "请先选择一个入库仓库！";
                return false;
            }
            if (m_MasterInfo.State == PurcOrderState.Confirm)
            {
                Err = "该单已经确认,无法修改！";
                return false;
            }
            // A largest row quantity of 0 means nothing is being received, so the order is
            // rejected.
            if (m_DetailList.GetMax(item => item.Qty) == 0)
            {
                Err = "请输入入库数！";
                return false;
            }
            // The last check goes to the order store, which may set Err itself.
            if (!m_ArriveOrder.VerifSave(m_MasterInfo.SID, out Err))
                return false;
            return true;
        }
        //保存单据数据
        public bool SaveOrder()
        {
            return m_ArriveOrder.SaveOrder(m_MasterInfo, m_DetailList);
        }


        //确认单据（不走保存流程）
        public bool VerifConfirm(out string Err)
        {
            // Checks the stored order by SID; edits in this object are not passed in.
            return m_ArriveOrder.VerifConfirm(m_MasterInfo.SID, out Err);
        }
        public bool ConfirmOrder()
        {
            return m_ArriveOrder.ConfirmOrder(m_MasterInfo.SID);
        }

    }
}
