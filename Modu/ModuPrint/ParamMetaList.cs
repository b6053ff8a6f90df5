/*
 * A typed list of name/value parameter entries, with a shorthand Add that builds each entry.
 */
using ModuBase;

namespace ModuPrint
{
    public class ParamMetaList : BaseMetaList<ParamMeta>
    {
        public void Add(string Name, object Value)
        {
            Add(new ParamMeta() { Name = Name, Value = Value });
        }
    }
}
