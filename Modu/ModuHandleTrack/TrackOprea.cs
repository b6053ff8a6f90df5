/*
 * Adds batch names to data rows by looking up their batch numbers in the server database.
 */
using ModuBase;
using ModuData;

namespace ModuHandleTrack
{
    // 商品批次：Track_ProdInfo
    public class TrackOprea
    {
        private BaseDB m_DB;

        public TrackOprea(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 按 Kay 列的批次号给每行加上批次名 Field
        public void ExtendTrackInfo(vmap Data, string Field, string Kay)
        {
            // Collects the Kay column's values, fetches the matching batch rows in one query, then
            // maps TrackSID to TrackName onto each row as Field.
            Data.AddExtend(Kay, Field, m_DB.GetSqlTable("Track_ProdInfo", "TrackSID,TrackName", new DBWhere("TrackSID", Data.Tovstring(Kay)), null).Tosmap("TrackSID", "TrackName"));
        }
    }
}
