/*
 * Typed list of address records, the result type of QueryAddress.
 */
using ModuBase;

namespace ModuCloud
{
    public class LbsAddressList : BaseMetaList<LbsAddressMeta>
    {
    }
}
