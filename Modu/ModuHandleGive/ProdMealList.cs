/*
 * List of ProdMealMeta, one per MealNo, adding no members.
 */
using ModuBase;

namespace ModuHandleGive
{
    public class ProdMealList : BaseMetaList<ProdMealMeta>
    {
    }
}
