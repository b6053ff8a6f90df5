/*
 * Returned by ScaleFactory.GetData; StableNum goes back to 0 whenever the weight changes.
 */
namespace ModuDevice
{
    // 秤的读数：StableNum 为读数连续不变的次数
    public class ScaleData
    {
        public double Weight;
        public int StableNum;
    }
}
