/*
 * Says where smap.Mixin places the new item; Front equals First.
 */
namespace ModuBase
{
    // 混入位置
    public enum MixinPosit
    {
        First,
        Front = First,
        Last
    }
}
