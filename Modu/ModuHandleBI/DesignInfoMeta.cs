/*
 * A report definition whose scalar properties map to Analy_DesignInfo columns. WhereList and
 * SourceList travel through DesignSerialize when DesignOrder reads and saves the row.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 分析报表定义：Analy_DesignInfo 一行，查询条件与数据集存于其 DesignData
    public class DesignInfoMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string CateNo { get; set; } = "";
        public string DesignName { get; set; } = "";
        public DesignType DesignType { get; set; }
        // 编辑界面的“类型”字段键，与 DesignType 同一值
        public DesignType ReportType { get { return DesignType; } set { DesignType = value; } }
        public int Sort { get; set; }
        /// <summary>
        /// The lists are get-only, so they are filled in place and never replaced.
        /// </summary>
        public DesignWhereList WhereList { get; } = new DesignWhereList();
        public BaseMetaList<DesignSourceMeta> SourceList { get; } = new BaseMetaList<DesignSourceMeta>();

        // 看板布局：按此顺序逐个显示的数据集名称
        public string GetDashboard()
        {
            vstring Names = new vstring();
            // Names follow SourceList order, and an empty list gives an empty string.
            foreach (DesignSourceMeta Source in SourceList.each()) Names.Add(Source.Name);
            return Names.ToStr(",");
        }
    }
}
