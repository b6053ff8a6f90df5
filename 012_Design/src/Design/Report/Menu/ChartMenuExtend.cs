/*
 * Builds the data-analysis menu. A fixed group links the category and report list views. Then each
 * design category gets its own group, listing that category's Single and SheetTable designs. Each
 * listed design opens a CustomAnaly view for its SID.
 */
using ModuBase;
using ModuServiceView;
using System;

namespace ModuServiceHtmlChart
{
	public class ChartMenuExtend:MenuExtend
	{
		protected override void Init()
		{
            var ground = AddCroup("数据分析");
            ground.Add("类别管理", typeof(DesignCateView));
            ground.Add("分析报表", typeof(DesignListView));

            this.AddCustomAnaly();
        }

        private void AddCustomAnaly()
        {
            var order = new ModuHandleBI.DesignOpera(this.m_Connect);
            var cateMap = order.DesignCate.GetMap();
            foreach (var item in cateMap.each())
            {
                var group = AddCroup(item.Value);
                // Designs of any other DesignType are left out of the menu.
                var viewList = order.DesignInfo.GetList(item.Key).Where(s => s.DesignType == ModuHandleBI.DesignType.Single || s.DesignType == ModuHandleBI.DesignType.SheetTable);
                foreach (var info in viewList.each())
                {
                    // The item keeps the design's SID, which OnCustomView takes to build the
                    // matching CustomAnaly view.
                    group.Add(info.DesignName, this.OnCustomView, info.SID);
                }
            }
        }

        private BaseView OnCustomView(string SID)
        {
            return new CustomAnaly(SID);
        }
    }
}
