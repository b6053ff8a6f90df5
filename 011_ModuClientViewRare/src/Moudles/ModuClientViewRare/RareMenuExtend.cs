/*
 * Registers the shift handover view and TakeOrderView under the "ModuClientViewRare" navigation
 * key.
 */
using ModuBase;
using ModuClientView;

namespace DaltaTorRare
{
    public class RareMenuExtend : MenuExtend
    {
        protected override string GetNav()
        {
            return "ModuClientViewRare";
        }

        protected override void Init()
        {
            Add(typeof(RareShiftView));
            Add(typeof(CalreZa.TakeOrderView));
        }
    }
}
