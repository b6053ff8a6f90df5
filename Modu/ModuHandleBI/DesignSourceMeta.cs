/*
 * Describes one data set of an analysis design: what kind of source feeds it (report, order,
 * system data or custom queries), the settings for each kind, and its query, extend, field and
 * loop child lists. Copy copies the flat values through the value map, copies queries and extends
 * one item at a time, and rebuilds fields and loops from their row maps.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 数据集；*Param/*Where 为 "键|值" 分号连接，*Where 的值是查询条件的 Field
    public class DesignSourceMeta : BaseMeta
    {
        public string PID { get; set; } = "";
        public string Name { get; set; } = "";
        public DesignSourceType Type { get; set; }
        public string ReportKay { get; set; } = "";
        public string ReportView { get; set; } = "";
        public string ReportParam { get; set; } = "";
        public string ReportWhere { get; set; } = "";
        public string OrderKay { get; set; } = "";
        public string OrderView { get; set; } = "";
        public string OrderParam { get; set; } = "";
        public string OrderWhere { get; set; } = "";
        public string OrderGroup { get; set; } = "";
        public string OrderSum { get; set; } = "";
        public string SystemType { get; set; } = "";
        public string SystemWhere { get; set; } = "";
        public string LoopType { get; set; } = "";
        /// <summary>
        /// QueryList and ExtendList are get-only, so Copy and Deserialize fill them in place;
        /// FieldList and LoopList are settable, and Copy replaces them.
        /// </summary>
        public DesignQueryList QueryList { get; } = new DesignQueryList();
        public DesignExtendList ExtendList { get; } = new DesignExtendList();
        public DesignFieldList FieldList { get; set; } = new DesignFieldList();
        public DesignLoopList LoopList { get; set; } = new DesignLoopList();

        public DesignSourceMeta Copy()
        {
            DesignSourceMeta Result = new DesignSourceMeta();
            Result.SetValue(GetValue());
            foreach (DesignQueryMeta Item in QueryList.each()) Result.QueryList.Add(Item.Copy());
            foreach (DesignExtendMeta Item in ExtendList.each()) Result.ExtendList.Add(Item.Copy());
            // Field and loop lists are rebuilt as new list objects from their row maps instead of
            // being copied item by item.
            Result.FieldList = new DesignFieldList(FieldList.ToVmap());
            Result.LoopList = new DesignLoopList(LoopList.ToVmap());
            return Result;
        }
    }
}
