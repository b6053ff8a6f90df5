/*
 * A typed list of key-customer records, optionally built from query rows.
 */
using ModuBase;

namespace ModuHandleChie
{
    public class ChieInfoList : BaseMetaList<ChieInfoMeta>
    {
        public ChieInfoList()
        {
        }

        public ChieInfoList(vmap Data) : base(Data)
        {
        }
    }
}
