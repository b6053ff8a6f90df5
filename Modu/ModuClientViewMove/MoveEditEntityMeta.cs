/*
 * Edit-page model: the order header fields, plus the move type's display name and the detail
 * lines.
 */
using ModuBase;
using ModuHandleMove;

namespace ModuClientViewMove
{
    // 单据编辑页的数据：单头与商品
    public class MoveEditEntityMeta : MoveMasterMeta
    {
        public string TypeName { get; set; } = "";
        public BaseMetaList<MoveDetailMeta> DetailList { get; set; }
    }
}
