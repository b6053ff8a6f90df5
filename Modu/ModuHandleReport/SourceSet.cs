using ModuBase;

namespace ModuHandleReport
{
    // 报表数据集：行与列标题（列键 → 标题）
    public class SourceSet
    {
        public vmap Data;
        public smap Column;
    }
}
