/*
 * Holds one custom SQL query of a data set, with its name, sort order and date-section settings.
 * Copy makes a new object and fills it from this one's value map, so the copy's values come from
 * GetValue rather than from each property in turn.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 自定义查询语句；参数 @Field 取查询条件的值
    public class DesignQueryMeta : BaseMeta
    {
        public string PID { get; set; } = "";
        public string Name { get; set; } = "";
        public int Sort { get; set; }
        public string Sql { get; set; } = "";
        public DesignSectionType SectionType { get; set; }
        public int SectionSpace { get; set; }
        public string SectionTime { get; set; } = "";
        public string SectionKay { get; set; } = "";

        public DesignQueryMeta Copy()
        {
            DesignQueryMeta Result = new DesignQueryMeta();
            Result.SetValue(GetValue());
            return Result;
        }
    }
}
