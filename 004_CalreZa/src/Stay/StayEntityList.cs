/*
 * A list of StayEntityMeta entries that can also be built straight from a vmap of row data.
 */
using ModuBase;

namespace CalreZa.Stay
{
    //订单备注条目列表
    class StayEntityList : BaseMetaList<StayEntityMeta>
    {
        public StayEntityList() { ; }
        public StayEntityList(vmap Data)
            : base(Data)
        {
        }
       
    }
}
