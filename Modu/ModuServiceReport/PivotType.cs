/*
 * Lists the pivot layouts; CrossTable is the only one declared.
 */
namespace ModuServiceReport
{
    public enum PivotType
    {
        CrossTable
    }
}
