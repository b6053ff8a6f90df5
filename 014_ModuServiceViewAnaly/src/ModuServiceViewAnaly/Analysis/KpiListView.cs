/*
 * Lists performance-assessment results per plan and shop, with the assessment items of a selected
 * row as the detail list. QueryData picks the plans for the chosen time span and shops, narrows
 * them by the plan filter, and has KpiQuery compute target and actual values. Each result row
 * carries its items in SubData, which QueryDetail decodes without running another query.
 */
using System;
using System.Linq;
using ModuBase;
using ModuControl;
using ModuViewBind;
using ModuHandleAnaly;
using ModuServiceView;
using ModuServiceControl;

//绩效考核 
namespace ModuServiceViewAnaly
{
    class KpiListView : OrderQueryView
    {
        //分析操作
        private KpiOpera m_KpiOpera;
        //分析查询
        private KpiQuery m_KpiQuery;

        protected override void InitParam(OrderParam Param)
        {
            m_KpiOpera = new KpiOpera(m_Connect);
            m_KpiQuery = new KpiQuery(m_Connect);

            //视图参数
            Param.Title = "考核查询";
        }
        protected override void CreateMenu(ModuViewBind.MenuBind Menu)
        {
        }
        protected override void CreateQuery(QueryViewBind QueryView)
        {
            // The empty value labelled as all goes first, and QueryData skips plan filtering when
            // PlanNo is empty.
            QueryView.AddComboBox("方案", "PlanNo", m_KpiOpera.GetPlanList().Tosmap(s => s.PlanNo, s => s.PlanName)
                    .Mixin("", "全部", MixinPosit.First));
        }
        protected override void CreateOrderList(ListViewData ListView)
        {
            // Columns are given as key and caption pairs; the display maps set next show plan and
            // shop names in place of their codes.
            ListView.InstColumn(new smap("PlanNo", "方案", "ShopNo", "门店", "TargetDay", "考核日期", "TargetValue",
                "目标值", "ActualValue", "完成值", "ActualSpeed", "完成进度(%)"));
            (ListView.Source).SetColumnDisplay("PlanNo", m_KpiOpera.GetPlanMap());
            (ListView.Source).SetColumnDisplay("ShopNo", m_ShopOpera.GetShopMap());

            ListView.Footer.SetFooterSum("TargetValue,ActualValue");
        }
        protected override void CreateDetailList(ListViewData ListView)
        {
            ListView.InstColumn(new smap("Name", "考核项", "Type", "类型", "Coef", "系数", "Value", "完成数"));
            (ListView.Source).SetColumnDisplay("Type", KpiOpera.GetAssessTypeMap());

            (ListView.Footer).SetFooterSum("Value");
        }

        protected override vmap QueryData(DBWhere Where)
        {
            smap p = GetParamInfo();

            //组织可用方案
            string OptTime = p["OptTime"], OptTimeEnd = p["OptTimeEnd"];
            vstring ShopList = sys.separ(p["ShopNo"]);
            // Plans are first gathered by time span and shop list, and only then filtered by the
            // chosen plan.
            KpiPlanInfoList PlanList = m_KpiOpera.GetPlanRange(OptTime, OptTimeEnd, ShopList);
            //过滤：方案
            string PlanNo = p["PlanNo"];
            if (PlanNo != "")
            {
                var PlanMap = sys.sepam(PlanNo);
                // Keeps only plans whose PlanNo is found in the map built by sys.sepam from the
                // PlanNo parameter.
                PlanList = PlanList.Where<KpiPlanInfoList>(s => PlanMap.find(s.PlanNo));
            }

            return m_KpiQuery.QueryActual(PlanList, OptTime, OptTimeEnd, ShopList).ToVmap();
        }
        protected override vmap QueryDetail(string SID, smap Info)
        {
            // Detail rows come straight from the SubData string stored in the selected result row.
            return sys.stringTovmap(Info["SubData"]);
        }
    }
}
