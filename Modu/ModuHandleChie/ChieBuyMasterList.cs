/*
 * A typed list of credit purchase orders, optionally built from query rows.
 */
using ModuBase;

namespace ModuHandleChie
{
    public class ChieBuyMasterList : BaseMetaList<ChieBuyMasterMeta>
    {
        public ChieBuyMasterList()
        {
        }

        public ChieBuyMasterList(vmap Data) : base(Data)
        {
        }
    }
}
