/*
 * Holds the named parameters filled in for printing one document.
 */
using ModuPrint;

namespace ModuHandlePrint
{
    // 一张单据的打印数据
    public class PrintData
    {
        public ParamMetaList Param = new ParamMetaList();
    }
}
