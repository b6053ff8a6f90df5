/*
 * Exposes Need_BatchInfo as a TableInfo over the server database, with BatchNo and BatchName as
 * its columns.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleNeed
{
    // 要货公共：要货批次 Need_BatchInfo
    public class NeedOpera
    {
        public TableInfo<BaseMeta> BatchInfo;

        public NeedOpera(ConnectManag Connect)
        {
            BatchInfo = new TableInfo<BaseMeta>(Connect.GetServerDB(), "Need_BatchInfo", "BatchNo", "BatchName");
        }
    }
}
