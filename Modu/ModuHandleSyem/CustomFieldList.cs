/*
 * Builds a custom-field list by turning each row of a vmap into one CustomFieldMeta.
 */
using ModuBase;

namespace ModuHandleSyem
{
    public class CustomFieldList : BaseMetaList<CustomFieldMeta>
    {
        public CustomFieldList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new CustomFieldMeta(Row));
        }
    }
}
