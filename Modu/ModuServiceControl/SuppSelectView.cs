/*
 * Multi-check picker over suppliers, optionally narrowed by SuppSelectRange.
 */
using ModuBase;
using ModuData;

namespace ModuServiceControl
{
    // 供应商选择
    public class SuppSelectView : CheckSelectView
    {
        private ConnectManag m_Connect;
        private SuppSelectRange m_Range;

        public SuppSelectView(ConnectManag Connect, SuppSelectRange Range = SuppSelectRange.All) : base("选择供应商", new smap("SuppNo", "供应商编号", "SuppName", "供应商名称"))
        {
            m_Connect = Connect;
            m_Range = Range;
        }

        protected override vmap LoadData()
        {
            DBWhere Where = new DBWhere();
            // All applies no condition. Purc keeps suppliers with Disable 0 and AllowManua 1.
            if (m_Range == SuppSelectRange.Purc)
            {
                Where.Add("Disable", "0");
                Where.Add("AllowManua", "1");
            }
            // Ordered by SuppNo.
            return m_Connect.GetServerDB().GetSqlTable("Purc_SuppInfo", "SuppNo,SuppName", Where, "SuppNo");
        }
    }
}
