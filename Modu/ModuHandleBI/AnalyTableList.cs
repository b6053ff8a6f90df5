using ModuBase;

namespace ModuHandleBI
{
    // 分析数据：数据集名称 → 行
    public class AnalyTableList : map<string, vmap>
    {
    }
}
