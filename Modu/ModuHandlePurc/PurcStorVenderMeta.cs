/*
 * Vendor and batch data for one arrived product line. Production, batch and expiry values are kept
 * as strings, and the resource list starts empty.
 */
using ModuBase;
using ModuHandleBase;

namespace ModuHandlePurc
{
    // 到货商品的厂家、批次（Purc_StorVender）与图片（Purc_StorResour）
    public class PurcStorVenderMeta : BaseMeta
    {
        public string VenderNo { get; set; } = "";
        public string VenderName { get; set; } = "";
        public string MakeTime { get; set; } = "";
        public string MakeBatch { get; set; } = "";
        public string ExpTime { get; set; } = "";
        public ResourList ResourList { get; set; } = new ResourList();
    }
}
