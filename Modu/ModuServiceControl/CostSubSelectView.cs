/*
 * Multi-check picker over cost items, showing each item's number and name.
 */
using ModuBase;
using ModuData;
using ModuHandleAnaly;

namespace ModuServiceControl
{
    // 费用项目选择
    public class CostSubSelectView : CheckSelectView
    {
        private ConnectManag m_Connect;

        public CostSubSelectView(ConnectManag Connect) : base("选择项目", new smap("SubNo", "项目编号", "SubName", "项目名称"))
        {
            m_Connect = Connect;
        }

        protected override vmap LoadData()
        {
            // Called once through the base class cache, on first use.
            return new CostOpera(m_Connect).SubInfo.GetMap().ToVmap("SubNo", "SubName");
        }
    }
}
