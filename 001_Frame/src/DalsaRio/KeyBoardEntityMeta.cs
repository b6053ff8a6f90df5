/*
 * Bound data for a keyboard, holding the enter key's label with a fixed default.
 */
using ModuBase;

namespace DalsaRio
{
    public class KeyBoardEntityMeta : BaseMeta
    {
        public string EnterName { set; get; }

        public KeyBoardEntityMeta()
        {
            EnterName = "确定";
        }
    }
}
