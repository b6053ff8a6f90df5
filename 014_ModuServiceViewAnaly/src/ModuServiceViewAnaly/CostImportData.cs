/*
 * Imports cost amounts from a spreadsheet for one plan and entry date. InitBind shapes the import
 * columns by the plan's collection type: a single amount column for a total plan, or one amount
 * column per plan shop for a per-shop plan. SaveData regroups the imported rows by shop, builds a
 * master and its nonzero details for each shop, and runs all their SQL in one call.
 */
using System.Collections.Generic;

using ModuBase;
using ModuData;
using ModuBind;
using ModuControl;
using ModuHandleBase;
using ModuHandleAnaly;

namespace ModuServiceViewAnaly
{
    internal class CostImportData : BaseImportData
    {
        private BaseDB m_BaseDB;

        private ShopOpera m_ShopOpera;

        private CostOpera m_CostOpera;
        private CostOrder m_CostOrder;

        private string m_CostDate;

        private CostPlanInfoMeta m_PlanInfo;
        /// <summary>
        /// Shop numbers from the plan; in per-shop plans each one becomes an import column labelled
        /// with the shop name.
        /// </summary>
        private vstring m_ShopBut;

        public CostImportData(ConnectManag Connect, string CostDate, string PlanNo)
        {
            m_BaseDB = Connect.GetServerDB();

            m_ShopOpera = new ShopOpera(Connect);

            m_CostOpera = new CostOpera(Connect);
            m_CostOrder = new CostOrder(Connect);

            // 入账日期
            m_CostDate = CostDate;

            // 方案信息
            m_PlanInfo = m_CostOpera.PlanInfo.GetInfo(PlanNo);

            // 按钮名称
            m_ShopBut = m_CostOpera.GetPlanShop(m_PlanInfo);
        }

        protected override void InitBind(ImportBind Bind)
        {
            // 费用项目
            Bind.AddDisplay("SubNo", "费用名称", m_CostOpera.GetSubList(m_PlanInfo.PlanNo).Tosmap(s => s.SubNo, s => s.SubName));

            // 组建Excel导入数据，汇总方案不需要考虑门店归属
            if (m_PlanInfo.CollType == CostPlanCollType.Total)
            {
                Bind.Add("SubValue", "费用金额");
            }

            // 组建Excel导入数据，分店方案需要所有门店按钮
            else if (m_PlanInfo.CollType == CostPlanCollType.SelfShop)
            {
                smap ShopMap = m_ShopOpera.GetShopMap();

                foreach (string Shop in m_ShopBut.each())
                {
                    Bind.Add(Shop, ShopMap[Shop]);
                }

                // The shop columns are joined with commas and matched as money fields.
                Bind.SetMatchField(m_ShopBut.ToStr(","), ImportField.MatchType.Money);
            }

            Bind.SetNoNull("SubNo");
            Bind.SetMatchValue("SubNo", ImportField.MatchType.Money);
        }

        // 构建费用主档
        private CostFillMasterMeta GetMaster(string ShopNo)
        {
            CostFillMasterMeta Master = m_CostOrder.NewFillMaster(m_PlanInfo);

            Master.CostDate = m_CostDate;
            Master.ShopNo = ShopNo;

            return Master;
        }

        // 构建费用录入
        private CostFillDetailList GetDetail(smap SubMap, smap Data)
        {
            CostFillDetailList Detail = new CostFillDetailList();

            // Walks every known sub item rather than the row's keys, so row keys that are not sub
            // numbers, such as ShopNo, are ignored.
            foreach (KeyValuePair<string, string> Item in SubMap.each())
            {
                // 没有数据的项目跳过
                if (!Data.find(Item.Key) || Data[Item.Key] == "") continue;

                // 没有数据值不需要录入
                double Value = Data[Item.Key].ToDouble();

                // Missing, empty and zero amounts add nothing. For {ShopNo:"S01", A1:"12.5",
                // A2:"0"}, only A1 with 12.5 is kept.
                if (Value == 0) continue;

                // 保存明细项目
                CostFillDetailMeta Row = new CostFillDetailMeta();

                Row.SubNo = Item.Key;
                Row.SubName = Item.Value;
                Row.SubValue = Value;

                Detail.Add(Row);
            }

            return Detail;
        }

        protected override bool SaveData(vmap Data)
        {
            smap SubMap = m_CostOpera.SubInfo.GetMap();

            DBSql sql = new DBSql();

            // 按门店转费用项目
            Data = Data.Transpose("SubNo").ReplaceKay("SubNo", "ShopNo");

            foreach (smap Row in Data.each())
            {
                CostFillMasterMeta sM = GetMaster(Row["ShopNo"]);
                CostFillDetailList sD = GetDetail(SubMap, Row);

                // 没有费用项目的门店
                if (sD.size() == 0) continue;

                sql.Add(m_CostOrder.GetOrderSql(sM, sD));
            }

            // Statements gathered for every shop are sent together in a single call.
            return m_BaseDB.ExecyteSQL(sql, true);
        }
    }
}
