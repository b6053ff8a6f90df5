/*
 * Customer booking page titled 客户预订 over the inherited customer-info list.
 */
using ModuHandleChie;

namespace ModuClientViewChie
{
    // 客户预订
    public class PreOrderEdit : ChiePageView
    {
        public PreOrderEdit(ChieInfoMeta ChieInfo, ChieBlendType ViewType, string PreNo) : base(ChieInfo)
        {
        }

        protected override string GetTitle()
        {
            return "客户预订";
        }
    }
}
