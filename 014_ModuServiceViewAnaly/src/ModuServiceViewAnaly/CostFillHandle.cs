/*
 * Drives a cost-fill order screen. ReadData loads an existing order, or NewData starts one from a
 * plan; one of them must run before any other call, since both set the plan, master and mode the
 * rest reads. InitList then builds category-grouped columns, drop-downs and starting values.
 * VerifOrder checks the grid values, and SaveOrder turns the non-empty ones into detail rows
 * stored with the master.
 */
using System.Collections.Generic;
using System.Linq;

using ModuBase;
using ModuData;
using ModuControl;
using ModuHandleBase;
using ModuHandleReport;
using ModuHandleAnaly;

namespace ModuServiceViewAnaly
{
    internal class CostFillHandle
    {
        #region -- 类型定义 --
        private enum HandleType
        {
            Add, Edit
        }
        #endregion

        /// <summary>
        /// Set by ReadData or NewData. It decides whether InitList shows default or stored values,
        /// and whether VerifOrder checks the master.
        /// </summary>
        private HandleType m_Type;

        private CostOpera m_CostOpera;

        private CostOrder m_CostOrder;

        private CostFillMasterMeta m_MasterInfo;
        private CostPlanInfoMeta m_PlanInfo;

        public CostFillHandle(ConnectManag Connect)
        {
            m_CostOpera = new CostOpera(Connect);
            m_CostOrder = new CostOrder(Connect);
        }

        #region -- 数据初始化 --
        public void ReadData(string SID)
        {
            m_MasterInfo = m_CostOrder.GetOrderInfo(SID);
            m_PlanInfo = m_CostOpera.PlanInfo.GetInfo(m_MasterInfo.PlanNo);
            m_Type = HandleType.Edit;
        }

        public void NewData(CostPlanInfoMeta Plan)
        {
            m_PlanInfo = Plan;
            m_MasterInfo = m_CostOrder.NewFillMaster(Plan);
            m_Type = HandleType.Add;
        }

        public CostPlanInfoMeta GetPlanInfo()
        {
            return m_PlanInfo;
        }

        public CostFillMasterMeta GetMasterInfo()
        {
            return m_MasterInfo;
        }
        #endregion

        #region -- 界面初始化 --
        /// <summary>
        /// Groups the plan's sub items under their category name, with one inner map per category
        /// from sub number to sub name. For example, subs A1 and A2 in category C1 and B1 in C2
        /// give two column groups, with C1's name holding A1 and A2.
        /// </summary>
        private mmap GetFillColumn(string PlanNo)
        {
            mmap Column = new mmap();

            smap CateMap = m_CostOpera.SubCate.GetMap();
            CostSubInfoList SubList = m_CostOpera.GetSubList(PlanNo);

            foreach (CostSubInfoMeta Sub in SubList.each())
            {
                string CateName = CateMap[Sub.CateNo];

                if (!Column.find(CateName)) Column.Add(CateName, new smap());

                Column[CateName].Add(Sub.SubNo, Sub.SubName);
            }

            return Column;
        }

        private smap GetDefaultData(string PlanNo)
        {
            smap Data = new smap();

            CostPlanItemList ItemList = m_CostOpera.PlanItem.GetList(PlanNo);

            foreach (CostPlanItemMeta Item in ItemList.each())
            {
                // Every sub item of the plan starts empty, so a new order shows blank cells keyed
                // by sub number.
                Data.Add(Item.SubNo, "");
            }

            return Data;
        }

        private smap GetDetailData()
        {
            // Keys stored detail values by sub number as text, matching the keys the grid columns
            // use.
            return m_CostOrder.GetOrderDetail(m_MasterInfo.SID).Tosmap(s => s.SubNo, s => s.SubValue.ToStr());
        }

        public void InitList(VListViewData ListView)
        {
            ListView.InstColumn(this.GetFillColumn(m_PlanInfo.PlanNo));
            ListView.Column.SetAllowEdit();

            // 有规定的值使用下拉，无规定的值使用编辑
            CostSubInfoList SubList = m_CostOpera.GetSubList(m_PlanInfo.PlanNo);
            foreach (CostSubInfoMeta Row in SubList.each())
            {
                // Only subs limited to defined data get a drop-down. Their LimitTemp is split at
                // commas into a map whose keys and display texts are the same, so "10,20" offers
                // 10 and 20.
                if (Row.LimitTyep == CostSubLimitTyep.DefinitionData)
                {
                    smap SubSelect = sys.separ(Row.LimitTemp, ',', 0).Tosmap(s => s, s => s);
                    ListView.Edit.SetComboBox(Row.SubNo, SubSelect);
                }
            }

            if (m_Type == HandleType.Add)
            {
                ListView.SetData(GetDefaultData(m_PlanInfo.PlanNo));
            }
            else
            {
                ListView.SetData(GetDetailData());
            }
        }
        #endregion

        public void SetMasterInfo(smap Info)
        {
            m_MasterInfo.SetValue(Info);
        }

        #region -- 保存单据 --
        public bool VerifOrder(smap Data, out string Err)
        {
            Err = "";

            // Master checks run only for new orders; edited orders go straight to the value
            // checks.
            if (m_Type == HandleType.Add)
            {
                if (!m_CostOrder.VerifOrder(m_MasterInfo, out Err)) return false;
            }

            if (Data.GetValue().Where(s => s != "").size() == 0)
            {
                Err = "请至少填报一个项目！";
                return false;
            }

            // Empty cells are allowed, but any other value must be numeric. For example, {S1:"",
            // S2:"abc"} fails with S2 named in the message.
            foreach (KeyValuePair<string, string> Row in Data.each())
            {
                if (Row.Value == "") continue;
                if (!sys.IsNumberic(Row.Value))
                {
                    Err = Row.Key + "必须为数值！";
                    return false;
                }
            }

            return true;
        }

        private CostFillDetailList GetDetail(smap Data)
        {
            CostFillDetailList Detail = new CostFillDetailList();

            smap SubMap = m_CostOpera.SubInfo.GetMap();

            foreach (KeyValuePair<string, string> Row in Data.each())
            {
                if (Row.Value == "") continue;

                CostFillDetailMeta Item = new CostFillDetailMeta();

                Item.SubNo = Row.Key;
                Item.SubName = SubMap[Row.Key];
                Item.SubValue = Row.Value.ToDouble();

                Detail.Add(Item);
            }

            return Detail;
        }

        public bool SaveOrder(smap Data)
        {
            return m_CostOrder.SaveOrder(m_MasterInfo, GetDetail(Data));
        }
        #endregion
    }
}
