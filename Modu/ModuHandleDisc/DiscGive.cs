/*
 * Wraps a given discount plan number as a one-item selection, with name and amount left at their
 * defaults.
 */
namespace ModuHandleDisc
{
    // 指定的赠送方案作为已选优惠
    public static class DiscGive
    {
        public static DiscSelectList GetDiscGive(string PrefNo)
        {
            DiscSelectList List = new DiscSelectList();
            List.Add(new DiscSelectMeta() { PrefNo = PrefNo });
            return List;
        }
    }
}
